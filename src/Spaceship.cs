/*
 * Holds one unit's stats and life cycle. Start clamps the inspector values, tints the ship and its
 * children by faction, sizes the health bar and sets up shield regeneration, then activates the
 * ship unless it is being built. While the ship is ACTIVE, FixedUpdate pushes it forward along its
 * facing, so MoveTo and the arrow triggers steer it only by turning it. Damage drains the shield
 * first and restarts regeneration. At zero health Die reports the kill value to the GameManager,
 * reaching an End trigger reports the ship's damage instead, and in both cases LateUpdate then
 * destroys the object.
 */
using UnityEngine;

public class Spaceship : MonoBehaviour
{
	public GameObject destroyEffect;
	
	public GameObject mesh;
	private bool boolShield;
	private int intTime;
	public float healthBarFactor;
	
	public float spawn_time;
	public int kill_value;
	
	public Factions faction;
	private Color faction_color = new Color(0.5f,0.5f,0.5f);
	
	public float speed;
	public int damage;
	
	public int maxShield;
	
	private int shield;
	
	public int maxHealth;
	public int health;
	
	private float maxShieldReg;
	private float currShieldReg;
	private int shieldRegenQuant;
	
	public AudioClip[] sound_array;
	
	private SSstate state = SSstate.NULL;
	
	/// <summary>
	/// Seconds left under construction; Update counts this down and activates the ship when it
	/// crosses zero.
	/// </summary>
	private float buildingTimeLeft;
	private float buildFactor;
	
	
	public Renderer minimap_mark;
	
	private bool destroyed;
	
	private Texture healthBar;
	private Vector2 healthBarSize;
	private Vector2 fullHealthBarSize;
	
	private AudioSource audioSource;
	
	private GameManager MANAGER;
	
	void Awake()
	{
		// A scene object tagged Manager that carries a GameManager must exist, or this lookup
		// fails.
		MANAGER = (GameManager)GameObject.FindWithTag ("Manager").GetComponent("GameManager");	
	}
	
	void Start ()  
	{
		ClampValues();
		ConfigureAudioSource();
		
		ConfigureHealthBar();
		ConfigureShieldReg();
		ConfigureMiniMapMarker();
		ConfigurePlayerColor(); 
		
		// The state starts as NULL only once, so a later Start does not refill health and shield;
		// a structure under construction is activated by Update when its building time is over.
		if(state == SSstate.NULL && buildingTimeLeft <= 0) //only activate the spaceship at the first spawn, not the reactivations
			Activate();
	}
	
	void Activate()
	{
		state = SSstate.ACTIVE;
		SetHealth(maxHealth);
		SetShield(maxShield);
	}
	
	/// <summary>
	/// Keeps a newly placed structure under construction, not ACTIVE, for its spawn_time.
	/// </summary>
	public void StartBuilding()
	{
		buildingTimeLeft = spawn_time;
	}
	
	/// <summary>
	/// Faces the point at the ship's own height; the forward thrust of FixedUpdate carries it there.
	/// </summary>
	public void MoveTo(Vector3 point)
	{
		point.y = transform.position.y;
		transform.LookAt(point);
	}
	
	void ClampValues()
	{
		maxHealth = Mathf.Clamp(maxHealth, 1, 1024);
		maxShield = Mathf.Clamp(maxShield, 0, 1024);
		speed = Mathf.Clamp(speed, 10, 100);
		damage = Mathf.Clamp(damage, 1, 1000);
		spawn_time = Mathf.Clamp(spawn_time, 0.005f, 3);
		rigidbody.drag = 10;
		
		// Speed is scaled by 1000 after being clamped to 10..100, so 20 becomes a forward force of
		// 20000 times fixedDeltaTime on each physics step.
		speed *= 1000;
		
		Vector3 position = transform.position;
		// Lifts the ship by half its collider height; a collider 4 units tall raises it 2 units.
		position.y = transform.position.y + collider.bounds.extents.y;
		transform.position = position;
		
		
	}
	
	void ConfigureMiniMapMarker()
	{
	}
	
	void ConfigurePlayerColor()
	{
		
		switch(faction)
		{
			case Factions.PLAYER:
				faction_color = new Color(0 , 0 , 1);
			break;
			
			case Factions.ENEMY:
				faction_color = new Color(1 , 0, 0);
			break;
		}
		renderer.material.color = faction_color;		
		
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		foreach (Renderer r in renderers)
			r.material.color = faction_color;
			
		if(minimap_mark)
			minimap_mark.material.color = faction_color;
	}
	
	void ConfigureHealthBar()
	{
		healthBar = Resources.Load("HealthBar") as Texture2D;
		// Bar width scales with max health, so 100 health gives a bar 20 wide and 3 high.
		healthBarSize = new Vector2(maxHealth * 0.2f, 3);
		fullHealthBarSize = healthBarSize;
	}
	
	/// <summary>
	/// Easy lowers max health by a fifth and raises the reward by a fifth, e.g. 100 health to 80
	/// and 50 value to 60; the int casts drop fractions. Start then fills health to the new max.
	/// </summary>
	public void AdjustToEasy()
	{
		maxHealth = (int)(maxHealth * 0.8f);
		kill_value = (int)(kill_value * 1.2f);
	}
	
	public void AdjustToHard()
	{
		maxHealth = (int)(maxHealth * 1.2f);
		// Mirror of easy mode: 100 health becomes 120 and a value of 50 becomes 40.
		kill_value = (int)(kill_value * 0.8f);
	}
	
	void Update () 
	{	
		if(buildingTimeLeft > 0)
		{
			buildingTimeLeft -= Time.deltaTime;
			if(buildingTimeLeft <= 0)
				Activate();
		}
		CheckHealth();
		// Ships without shields skip regeneration entirely.
		if(maxShield > 0)
			ApplyShieldRegeneration();
	}
	
	void CheckHealth()
	{
		if(GetHealth() <= 0)
			Die();
	}	
	
	public float distance(Vector3 target)
	{
		return Vector3.Distance(target, transform.position);
	}
	
	void FixedUpdate ()
	{
		switch(state)
		{
			case SSstate.ACTIVE:
				rigidbody.AddRelativeForce(Vector3.forward * speed * Time.fixedDeltaTime);
			break;
		}
	}
	
	/// <summary>
	/// While the shield is below max, every maxShieldReg seconds (5) it gains a tenth of maxShield,
	/// capped at max; 50 max shield regains 5 every 5 seconds, and any damage restarts the wait.
	/// </summary>
	void ApplyShieldRegeneration()
	{
		if(GetShield() < maxShield)
			if(currShieldReg <= 0)
			{
				RegShield(shieldRegenQuant);
				ResetShieldRegen();
			}
			else
				currShieldReg -= Time.deltaTime;
	}
	
	
	void OnCollisionEnter (Collision collision)
	{
		rigidbody.Sleep();
	}
	
	void OnCollisionExit (Collision collision)
	{
	}
	
	void OnTriggerEnter (Collider collider)
 	{
 		if (collider.tag == "RightArrow") 
 		{
 			// Each arrow resets the rotation, then turns the ship to a fixed heading about y:
 			// right 90, down 180, left 270 and up 0 degrees.
 			transform.rotation = Quaternion.identity;
 			transform.Rotate(0, 90, 0);
 		}
 		else if (collider.tag == "DownArrow") 
 		{
 			transform.rotation = Quaternion.identity;
 			transform.Rotate(0, 180, 0);
 		}
 		else if (collider.tag == "LeftArrow") 
 		{
 			transform.rotation = Quaternion.identity;
 			transform.Rotate(0, 270, 0);
 		}
 		else if (collider.tag == "UpArrow") 
 		{
 			transform.rotation = Quaternion.identity;
 			transform.Rotate(0, 0, 0);
 		}
 		else if(collider.tag == "End") 
 		{
 			HitTarget();
 		}
 	}
 	
 	void OnTriggerExit (Collider collider)
 	{
 	}
 	
	
	public Color GetFactionColor() {return faction_color;}	
	
	public SSstate GetState()	{ return state; }
	
	public int GetHealth()  { return health;  }
	
	public void SetHealth(int val) { health = val; }
	
	public void RegHealth(int val) 		
	{  
		health += val;   
		
		if(health >= maxHealth) 
			health = maxHealth;   	

	}
	
	
	public void RegShield(int val)			
	{  
		shield += val;   
		
		if(shield >= maxShield) 
			shield = maxShield; 
	}
	
	public int GetShield()	{ return shield; }	
	
	public void SetShield(int val) { shield = val; }
	
	void ConfigureShieldReg()
	{
		maxShieldReg = 5;
		currShieldReg = maxShieldReg;
		shieldRegenQuant = maxShield/10;
	}
	
	public void ResetShieldRegen() { currShieldReg = maxShieldReg; }
	
	
	public void DealDamage(int dam)
	{
		// Damage goes to the shield while any shield remains and otherwise to health; a hit larger
		// than the shield does not carry over into health.
		if(shield > 0)
			shield -= dam;
		else
			health -= dam;
		
		// Every hit, whether to shield or health, is added to the GameManager's total.
		MANAGER.Total_damage_on_enemies(dam);
		
		ResetShieldRegen();
		
	}
	
	public void Die()
	{
		if(destroyEffect)
		{
			GameObject effect = (GameObject)Instantiate(destroyEffect, transform.position, transform.rotation);
			Destroy(effect, 5);
			
			Renderer[] renderers = effect.GetComponentsInChildren<Renderer>();
			
			foreach (Renderer r in renderers)
				r.material.color = faction_color;
		}
		
	
		destroyed = true;
		
		MANAGER.SpaceshipDestroyed(kill_value);
	}
	
	public void HitTarget()
	{
		
		destroyed = true;
		// Reaching End hands the ship's damage value to the GameManager twice: once as a hit on
		// the target and once as damage on the player.
		MANAGER.SpaceshipHitTarget(damage);
		
		MANAGER.Total_damage_on_player(damage);
		
	}
	
	public bool IsDestroyed()
	{
		return destroyed;
	}
	
	
	void LateUpdate()
	{
		if(destroyed)
			Destroy(this.gameObject);
	}
	
	public void SetFaction(Factions fac) { faction = fac; }
	
	
	void ConfigureAudioSource()
	{
		audioSource = GetComponent<AudioSource>();
	}
	
	
	/// <summary>
	/// The sound index is cast to an array position, and slots left empty play nothing.
	/// </summary>
	public void PlaySound(SoundIndex _sound)
	{
		if(sound_array[(int)_sound])
			audioSource.PlayOneShot(sound_array[(int)_sound]);
	}
	
}
