/*
 * Runs one tower-defense match as a state machine held in estado. The difficulty menu adds
 * starting money and calls CallNextRound, which builds the wave and hands control to the player.
 * OnGUI handles tower selection and placement (POS_INI and POS_TOW). Update drives combat
 * (CombatInit): SpawnEnemies instantiates the wave one entry at a time on a timer, and Enemy_INI
 * waits until the list is empty before starting the next round. Money, life and the statistics
 * counters are shared by all of these paths and printed through the Logger, which Awake must find
 * before Start and later calls can log.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GameManager : MonoBehaviour
{
    public string GAME_VERSION;
    public int starting_money;
    public float time_step;
    public GameObject[] tower_list;
    public int tower_list_size;
    public GameObject[] enemy_list;
    /// <summary>
    /// Holds the current wave in spawn order. Entries begin as enemy prefabs, and SpawnEnemies
    /// overwrites each entry with its spawned instance.
    /// </summary>
    public UnityScript.Lang.Array next_wave;
    /// <summary>
    /// Separate array built from next_wave when a round starts, so OnGUI can list the wave's names
    /// while next_wave is being overwritten and shrunk.
    /// </summary>
    public UnityScript.Lang.Array fixed_wave;
    /// <summary>
    /// Starts at 0, and the first CallNextRound from the difficulty menu raises it to 1.
    /// </summary>
    public int WAVE_LEVEL;
    /// <summary>
    /// Serves as the player's current life: SpaceshipHitTarget subtracts from it, and
    /// CheckEndGameConditions ends the game at 0 or below.
    /// </summary>
    public int STARTING_LIFE;

    public Difficulty difficulty;
    public Texture2D texture_GAME_OVER;

    /// <summary>
    /// Selects which branch Update and OnGUI run each frame, and starts at MENU.
    /// </summary>
    private IState estado;
    private int money;
    private GameObject tower_selected;
    private bool tower_buildable;
    /// <summary>
    /// Last value returned by ShowMenu. After a successful placement it indexes towers_built and
    /// tower_list, so it must still refer to the tower being placed.
    /// </summary>
    public int tower_index;
    private Tower tower_script;

    /// <summary>
    /// Typed as object, so its properties are set and ShowMenu is called by name at runtime.
    /// </summary>
    private object TowerMenu;

    // Logger
    private Logger logger;
    
    // Waypoints GameObjects
    private GameObject start_object;
    private GameObject end_object;

    // Log vars
    private int MAX_WAVES;
    private int total_damage_on_enemies;
    private int total_damage_on_player;
    private int total_enemies_spawned;
    private int total_enemies_killed;    
    private int total_money_spent;
    /// <summary>
    /// One counter per tower kind, matching the six lines EndGame prints, so Towers_built accepts
    /// indexes 0 to 5 only.
    /// </summary>
    private int[] towers_built;

    /// <summary>
    /// These fields are indexes into enemy_list. mosca is not set in the constructor, so it keeps
    /// the int default 0 and selects enemy_list[0].
    /// </summary>
    private int mosca;
    private int formiga;
    private int barata;
    private int zangao;
    private int besouro;
    private int rainha;

    // Time spent calling enemies
    private float timer;
    /// <summary>
    /// Position in next_wave of the next entry to spawn. CallNextRound resets it to 0.
    /// </summary>
    private int iterator;

    private bool can_spawn;

    public Building building;

    public GameManager()
    {
        GAME_VERSION = "TOWER_DEFENSE V1.0";
        WAVE_LEVEL = 0;
        STARTING_LIFE = 100;
        difficulty = Difficulty.NORMAL;
        estado = IState.MENU;
        MAX_WAVES = 10;
        towers_built = new int[6];
        formiga = 1;
        barata = 2;
        zangao = 3;
        besouro = 4;
        rainha = 5;
        timer = 1;
        can_spawn = true;
    }

    public virtual void Total_damage_on_enemies(int damage)
    {
        total_damage_on_enemies += damage;
    }

    public virtual void Total_damage_on_player(int damage)
    {
        total_damage_on_player += damage;
    }

    public virtual void Total_enemies_killed()
    {
        total_enemies_killed++;
    }

    public virtual void Total_enemies_spawned(int spaw)
    {
        total_enemies_spawned += spaw;
    }

    public virtual void Total_money_spent(int mon)
    {
        total_money_spent += mon;
    }

    /// <summary>
    /// Throws IndexOutOfRangeException for an index outside 0 to 5.
    /// </summary>
    public virtual void Towers_built(int ind)
    {
        towers_built[ind] = towers_built[ind] + 1;
    }

    /// <summary>
    /// Looks the Logger up on the object tagged "Manager". Unity runs Awake before Start, so logger
    /// is set before Start logs the version.
    /// </summary>
    public virtual void Awake()
    {
        logger = (Logger)GameObject.FindWithTag("Manager").GetComponent("Logger");
    }
		
    public virtual void InitMoney()
    {
        money = starting_money;
    }

    public virtual void AddMoney(int val, Factions fac)
    {
        money += val;
    }
		
    private void SubtractMoney(int val, Factions fac)
    {
        money -= val;
    }

    /// <summary>
    /// Deducts only when the balance covers the cost, and a balance equal to the cost is allowed.
    /// For example, money 100 with val 100 leaves 0 and returns true, while val 101 returns false
    /// and leaves money unchanged.
    /// </summary>
    public virtual bool SpendMoney(int val, Factions fac)
    {
        if (money < val)
        {
            return false;
        }
        else
        {
            SubtractMoney(val, fac);

            return true;
        }
    }

    /// <summary>
    /// next_wave must exist before any round is configured. The loop calls ResetCost on the Tower
    /// of each of the first tower_list_size prefabs, the counterpart of the AdjustCost call made
    /// after each build.
    /// </summary>
    public virtual void Start()
    {
        next_wave = new UnityScript.Lang.Array();
        InitMoney();
        InitMenu();
        start_object = GameObject.FindGameObjectWithTag("Start");
        end_object = GameObject.FindGameObjectWithTag("End");
        logger.Log(GAME_VERSION);

        for(int i = 0; i < tower_list_size; ++i)
        {
            UnityRuntimeServices.Invoke(tower_list[i].GetComponent("Tower"), "ResetCost", new object[] { }, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// Setting END_GAME stops Update's per-frame work and makes OnGUI draw the game-over texture.
    /// The QUIT button calls this from any state.
    /// </summary>
    public virtual void EndGame()
    {
        estado = IState.END_GAME;
        logger.Log("=================================");
        logger.Log("           GAME OVER             \n");
        logger.Log("DAMAGE ON PLAYER" + total_damage_on_player);
        logger.Log("DAMAGE ON ENEMIES: " + total_damage_on_enemies);
        logger.Log("ENEMIES SPAWNED: " + total_enemies_spawned);
        logger.Log("ENEMIES KILLED: " + total_enemies_killed);
        logger.Log("\nTOWERS BUILT:");
        logger.Log("ATIRADORA: " + towers_built[0]);
        logger.Log("EXPLOSIVA: " + towers_built[1]);
        logger.Log("MATADORA: " + towers_built[2]);
        logger.Log("DEBILITADORA: " + towers_built[3]);
        logger.Log("DEFENSORA: " + towers_built[4]);
        logger.Log("DESTRUIDORA: " + towers_built[5]);
    }

    /// <summary>
    /// Appends the same prefab reference number times. For example, AddEnemies(formiga, 3) appends
    /// enemy_list[1] three times, and a number of 0 or less appends nothing.
    /// </summary>
    public virtual void AddEnemies(int index, int number)
    {
        for(int i = 0; i < number; ++i)
        {
            next_wave.Push(enemy_list[index]);
        }
    }
    
    // Cria as rodadas em que os inimigos entram na fase
    public virtual void ConfigureWave()
    {
        // The order of the AddEnemies calls below is the spawn order, and any level outside 1 to
        // 10 leaves the list empty. For example, wave 2 holds 3 + 5 + 3 = 11 entries.
        next_wave.Clear();
		
        switch (WAVE_LEVEL)
        {
            case 1:
                AddEnemies(mosca, 5);
                break;
            case 2:
                AddEnemies(formiga, 3);
                AddEnemies(mosca, 5);
                AddEnemies(formiga, 3);
                break;
            case 3:
                AddEnemies(formiga, 5);
                AddEnemies(mosca, 5);
                AddEnemies(formiga, 5);
                AddEnemies(barata, 1);
                break;
            case 4:
                AddEnemies(barata, 1);
                AddEnemies(formiga, 8);
                AddEnemies(mosca, 3);
                AddEnemies(formiga, 8);
                AddEnemies(mosca, 3);
                break;
            case 5:
                AddEnemies(formiga, 8);
                AddEnemies(barata, 2);
                AddEnemies(zangao, 3);
                break;
            case 6:
                AddEnemies(zangao, 3);
                AddEnemies(formiga, 3);
                AddEnemies(mosca, 5);
                AddEnemies(formiga, 3);
                AddEnemies(zangao, 3);
                break;
            case 7:
                AddEnemies(besouro, 1);
                AddEnemies(barata, 3);
                AddEnemies(zangao, 3);
                AddEnemies(barata, 4);
                break;
            case 8:
                AddEnemies(barata, 2);
                AddEnemies(mosca, 5);
                AddEnemies(formiga, 5);
                AddEnemies(besouro, 1);
                AddEnemies(barata, 2);
                AddEnemies(formiga, 5);
                AddEnemies(mosca, 5);
                AddEnemies(zangao, 6);
                AddEnemies(barata, 6);
                break;
            case 9:
                AddEnemies(besouro, 2);
                AddEnemies(zangao, 3);
                AddEnemies(barata, 8);
                AddEnemies(besouro, 1);
                AddEnemies(zangao, 5);
                AddEnemies(barata, 12);
                break;
            case 10:
                AddEnemies(zangao, 8);
                AddEnemies(besouro, 2);
                AddEnemies(zangao, 12);
                AddEnemies(besouro, 2);
                AddEnemies(rainha, 1);
                AddEnemies(zangao, 12);
                break;
        }
    }
		
    /// <summary>
    /// Places the tower menu at 90% of the screen width and 10% of its height, with one button per
    /// tower prefab.
    /// </summary>
    public virtual void InitMenu()
    {
        TowerMenu = new GUIMenu();
		
        RuntimeServices.SetProperty(TowerMenu, "title", "Towers");
        RuntimeServices.SetProperty(TowerMenu, "x", Screen.width * 0.9f);
        RuntimeServices.SetProperty(TowerMenu, "y", Screen.height * 0.1f);
        RuntimeServices.SetProperty(TowerMenu, "width", 100);
        RuntimeServices.SetProperty(TowerMenu, "height", 180);
        RuntimeServices.SetProperty(TowerMenu, "but_width", 80);
        RuntimeServices.SetProperty(TowerMenu, "but_height", 80);
        RuntimeServices.SetProperty(TowerMenu, "buttons", tower_list_size);
    }

    public virtual void Update()
    {
        // Only CombatInit has per-frame work here, because tower selection and placement are
        // handled in OnGUI.
        switch (estado)
        {
            case IState.POS_INI:
                Player_INI();
                break;
            case IState.POS_TOW:
                Player_TOWER();
                break;
            case IState.CombatInit:
                Enemy_INI();
                break;
        }
    }

    public virtual void CheckEndGameConditions()
    {
        // WAVE_LEVEL exceeds MAX_WAVES once wave 10 has ended. CallNextRound then sets level 11
        // with an empty wave, and this check ends the game when the player next starts combat.
        if(WAVE_LEVEL > MAX_WAVES || STARTING_LIFE <= 0)
        {
            EndGame();
        }
    }

    public virtual void Player_INI()
    {

    }
		
    public virtual void Player_TOWER()
    {

    }

    /// <summary>
    /// The end-game check runs first so that combat stops on the same frame life reaches 0.
    /// </summary>
    public virtual void Enemy_INI()
    {
        CheckEndGameConditions();
        if (estado == IState.END_GAME)
            return;

        if (iterator < next_wave.length)
        {
            SpawnEnemies();
        }
        else
        {
            // Once every entry has been spawned, entries that now compare equal to null are
            // removed from the wave and counted as kills.
            for(int i = 0; i < next_wave.length; ++i)
            {
                if(RuntimeServices.EqualityOperator(next_wave[i], null))
                {
                    next_wave.RemoveAt(i);
                    Total_enemies_killed();
                }
            }

			// The next round starts only when the wave list is empty.
			if(next_wave.length <= 0)
            {
                CallNextRound();
            }
        }
    }

    public virtual void SpaceshipDestroyed(int kill_value)
    {
        AddMoney(kill_value, Factions.PLAYER);
    }

    public virtual void SpaceshipHitTarget(int damage)
    {
        STARTING_LIFE -= damage;
    }

    public virtual void SpawnEnemies()
    {
        Spaceship current_enemy;

        if (timer <= 0)
        {
			// Replaces the prefab entry with the new instance, so the list then tracks the live
			// enemy.
			next_wave[iterator] = UnityEngine.Object.Instantiate(next_wave[iterator] as UnityEngine.Object, start_object.transform.position, Quaternion.Euler(0, 180, 0));
            GameObject spawned_enemy = (GameObject)next_wave[iterator];
            Vector3 spawn_position = spawned_enemy.transform.position;
            // Raises the enemy by its collider's height above the Start object's position.
            spawn_position.y = spawn_position.y + spawned_enemy.collider.bounds.size.y;
            spawned_enemy.transform.position = spawn_position;
            // Difficulty chosen in the menu is passed to each spawned enemy by message, and NORMAL
            // sends none.
            switch (difficulty)
            {
                case Difficulty.EASY:
                    UnityRuntimeServices.Invoke(next_wave[iterator], "SendMessage", new object[] { "AdjustToEasy" }, typeof(MonoBehaviour));

                    break;
                case Difficulty.HARD:
                    UnityRuntimeServices.Invoke(next_wave[iterator], "SendMessage", new object[] { "AdjustToHard" }, typeof(MonoBehaviour));

                    break;
                default:

                    break;
            }

            Total_enemies_spawned(1);

            // The delay before the next spawn is read from that next entry's Spaceship.spawn_time,
            // which is still the prefab at this point. The last entry of a wave sets the timer to
            // 1.
            if (iterator + 1 < next_wave.length)
            {
                current_enemy = (Spaceship)UnityRuntimeServices.Invoke(next_wave[iterator + 1], "GetComponent", new object[] { "Spaceship" }, typeof(MonoBehaviour));
                ResetTimer(current_enemy.spawn_time);
            }
            else
                ResetTimer(1);
			
            ++iterator;
        }
        else
        {
            timer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Increments WAVE_LEVEL, then rebuilds the wave, resets the spawn timer and index, and logs
    /// the wave contents, money and life.
    /// </summary>
    public virtual void CallNextRound()
    {
        if (WAVE_LEVEL >= 1 || WAVE_LEVEL <= MAX_WAVES)
            ++WAVE_LEVEL;
        else
            WAVE_LEVEL = 1;

        ConfigureWave();
        fixed_wave = new UnityScript.Lang.Array((System.Collections.IEnumerable)next_wave);
        // Returns control to the player for tower building before the next combat phase.
        estado = IState.POS_INI;
        timer = 1;
        iterator = 0;
        logger.Log("=================================");
        logger.Log("        WAVE " + WAVE_LEVEL + " START");
		
        for (int i = 0; i < next_wave.length; i++)
        {
            logger.Log(((UnityEngine.Object)next_wave[i]).name);
        }

        logger.Log("\nCurrent money: " + money);
        logger.Log("Current life: " + STARTING_LIFE + "\n");
    }

    public virtual void ResetTimer(float time)
    {
        timer = time;
    }

    public virtual void OnGUI()
    {
        int offset = 10;

        GUI.Box(new Rect(offset, 2, 200, 20), GAME_VERSION);
        GUI.Box(new Rect(offset, 32, 200, 20), "RECURSOS : " + money);
        GUI.Box(new Rect(offset, 62, 200, 20), "PONTOS DE VIDA : " + STARTING_LIFE);

        if (fixed_wave != null)
        {
            // The list area grows with the wave, 50 pixels per entry, so an 11-enemy wave gets a
            // box 550 pixels high.
            GUILayout.BeginArea(new Rect(offset, 92, 100, fixed_wave.length * 50));

            GUILayout.BeginVertical();
            for (int i = 0; i < fixed_wave.length; ++i)
            {
                UnityRuntimeServices.Invoke(typeof(GUILayout), "Box", new object[] { ((UnityEngine.Object)fixed_wave[i]).name }, typeof(MonoBehaviour));
            }
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }

        // Drawn in every state, including the menu.
        if (GUI.Button(new Rect(Screen.width * 0.8f, Screen.height * 0.9f, 50, 50), "QUIT"))
        {
            EndGame();
        }

        switch (estado)
        {
            case IState.MENU:
                Interface_Menu();
                break;
            case IState.POS_INI:
                Interface_Player_INI();
                break;
            case IState.POS_TOW:
                Interface_Player_TOWER();
                break;
            case IState.CombatInit:
                Interface_Enemy_INI();
                break;
            case IState.END_GAME:
                Interface_Game_Over();
                break;
        }
    }

    /// <summary>
    /// Each difficulty button sets the difficulty, adds its starting bonus (600, 500 or 400) and
    /// starts wave 1 through CallNextRound.
    /// </summary>
    public virtual void Interface_Menu()
    {
        GUI.Box(new Rect(Screen.width / 2, Screen.height * 0.4f, 200, 100), "Escolha Dificuldade");
        GUILayout.BeginArea(new Rect(Screen.width / 2, Screen.height / 2, 200, 600));
        GUILayout.BeginVertical();

        if (GUILayout.Button("EASY"))
        {
            difficulty = Difficulty.EASY;
            // Money is added before CallNextRound, so the logged "Current money" includes the bonus.
            AddMoney(600, Factions.PLAYER);
            estado = IState.POS_INI;
            logger.Log("DIFFICULTY: EASY");
            CallNextRound();
        }

        if (GUILayout.Button("NORMAL"))
        {
            difficulty = Difficulty.NORMAL;
            estado = IState.POS_INI;
            AddMoney(500, Factions.PLAYER);
            logger.Log("DIFFICULTY: NORMAL");
            CallNextRound();
        }

        if (GUILayout.Button("HARD"))
        {
            difficulty = Difficulty.HARD;
            estado = IState.POS_INI;
            AddMoney(400, Factions.PLAYER);
            logger.Log("DIFFICULTY: HARD");
            CallNextRound();
        }

        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    public virtual void Interface_Player_INI()
    {
        // ShowMenu returns the clicked tower's index, or -1 when no button was pressed this frame.
        int number = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(TowerMenu, "ShowMenu", new object[] { tower_list }, typeof(MonoBehaviour)));
        tower_index = number;
		
        if (number != -1)
        {
            // Only checks affordability here. A preview instance is placed at the origin, and
            // money is spent only when the tower is placed in Interface_Player_TOWER.
            if (money >= ((Tower)tower_list[number].GetComponent("Tower")).cost)
            {
                tower_selected = (GameObject)UnityEngine.Object.Instantiate(tower_list[number], new Vector3(0, 0, 0), Quaternion.identity);
                tower_script = (Tower)tower_selected.GetComponent("Tower");
                tower_script.SwitchState("enable");
                tower_buildable = false;
                estado = IState.POS_TOW;
            }
        }
        // Holding Space also starts combat, as an alternative to clicking the button.
        if (GUI.Button(new Rect((Screen.width / 2) - 150, Screen.height * 0.9f, 300, 50), "BEGIN NEXT WAVE") || Input.GetKey(KeyCode.Space))
        {
            estado = IState.CombatInit;
        }
    }

    /// <summary>
    /// Moves the preview tower to wherever the mouse ray lands each GUI pass, and either builds it
    /// or cancels it.
    /// </summary>
    public virtual void Interface_Player_TOWER()
    {
        RaycastHit hit = MouseRayPosition();
        // On a raycast miss, MouseRayPosition returns a default hit whose collider is null, so
        // nothing moves.
        if (tower_selected != null && hit.collider)
        {
            Building building;
            // Only hits on the top face of a collider count, within a small tolerance for rounding.
            if (Math.Abs(hit.collider.bounds.extents.y + hit.transform.position.y - hit.point.y) < 0.01f)
            {
                if (hit.collider.tag == "Building")
                {
                    building = (Building)hit.collider.gameObject.GetComponent("Building");
                    if (building.buildable)
                    {
                        tower_script.SwitchState("enable");
                        tower_script.Reposition(building.pos);
                        // The tower is built only while the left button is held and SpendMoney
                        // succeeds, and the building is then marked unbuildable so it cannot take
                        // a second tower.
                        if (Input.GetMouseButton(0) && (SpendMoney(tower_script.cost, Factions.PLAYER) == true))
                        {
                            if (building)
                            {
                                building.buildable = false;
                                building = null;
                            }
                            tower_script.SwitchState("active");
                            logger.Log("TOWER BUILT: " + tower_selected.name);
                            tower_selected = null;
                            tower_script = null;
                            estado = IState.POS_INI;
                            Towers_built(tower_index);
                            // Calls AdjustCost on the prefab's Tower, the same component that
                            // Start resets with ResetCost.
                            UnityRuntimeServices.Invoke(tower_list[tower_index].GetComponent("Tower"), "AdjustCost", new object[0], typeof(MonoBehaviour));
                        }
                    }
                }
                else if (hit.collider.tag == "Plane")
                {
                    tower_script.SwitchState("disable");
                    tower_buildable = false;
                    tower_script.Reposition(hit.point);
                }
            }
        }
        // Right-click cancels placement and destroys the preview, without any money having been
        // spent.
        if (Input.GetMouseButton(1))
        {
            UnityEngine.Object.Destroy(tower_selected);
            tower_selected = null;
            tower_script = null;
            estado = IState.POS_INI;
        }
    }

    public virtual void Interface_Enemy_INI()
    {
		
    }

    public virtual void Interface_Game_Over()
    {
        GUI.DrawTexture(new Rect(Screen.width * 0.2f, Screen.height * 0.2f, 800, 600), this.texture_GAME_OVER, ScaleMode.ScaleToFit, true, 0);
    }

    /// <summary>
    /// Casts from the main camera through the mouse up to 1000 units and draws the hit ray in the
    /// editor when it hits.
    /// </summary>
    public virtual RaycastHit MouseRayPosition()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 1000))
        {
            Debug.DrawRay(ray.origin, hit.point - ray.origin, Color.blue);
            return hit;
        }
        else
            return default(RaycastHit);
    }
}
