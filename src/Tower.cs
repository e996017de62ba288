/*
 * Turret that, while ACTIVE, scans a sphere of aquireTarget_range for the nearest Spaceship of
 * another faction, locks onto it and turns toward it. Each time its cooldown runs out, it fires
 * one Projectile from every weapon mount. The BUILD_EN and BUILD_DIS states only recolor it;
 * SwitchState picks a state by string, and stateSwitch makes each state apply its color once. An
 * optional base model is spawned under the tower in Start, and Reposition moves the two together.
 * AdjustCost raises the cost by cost_adjust, and ResetCost restores starting_cost.
 */
using UnityEngine;

public class Tower : MonoBehaviour
{
	public GameObject destroyEffect;
	
	public int starting_cost;
	public int cost;
	public int cost_adjust;
	
	public Factions faction;
	
	public float damage;
	public float cooldown;
	public float cooldownTimer;
	
	public bool seekerShots;
	public bool areaShots;
	
	
	public float aquireTarget_range;
	
	public GameObject[] weapons;
	public GameObject projectile;
	
	public AudioClip[] sound_array;
	
	public Renderer minimap_mark;
	/// <summary>
	/// Colors for the BUILD_EN, BUILD_DIS and ACTIVE states, applied to the tower and all of its
	/// child renderers.
	/// </summary>
	public Color enabled_color = new Color(0.5f , 0.5f , 1, 0.5f);
	public Color disabled_color = new Color(0.5f , 0 , 0, 0.5f);
	public Color active_color = new Color(0 , 0 , 1, 1);
	
	public GameObject base_torre;
	public float base_ext_y;
	public Vector3 ponto_lig;
	
	private TOWstate state;
	private UnityScript.Lang.Array weapon_array;
	
	private GameObject target;
	
	private float Timer;
	
	private Renderer range_marker;
	/// <summary>
	/// Set on each state change so the next Update recolors the tower once, then cleared.
	/// </summary>
	public bool stateSwitch = true;
	
	private AudioSource audioSource;
	
	
	
	private GameManager MANAGER;
	
	void Awake()
	{
		MANAGER = (GameManager)GameObject.FindWithTag ("Manager").GetComponent("GameManager");	
	}
	
	void Start ()
	{
		ClampValues();
	
		ConfigureMiniMapMarker();
		ConfigureWeapons();
		ConfigureHead();
		
		// Start always sets ACTIVE, overriding any state chosen earlier through SwitchState.
		state = TOWstate.ACTIVE;
		
		if(base_torre)
		{
			// The base prefab is replaced by its spawned instance, and the tower is lifted by the
			// base's half height, so a base 3 units tall lifts it by 1.5.
			base_torre = (GameObject)Instantiate(base_torre, transform.position, Quaternion.identity);
			base_ext_y = base_torre.collider.bounds.extents.y; 
			ponto_lig = new Vector3(0,base_ext_y,0);
			transform.position = transform.position + ponto_lig;
		}
		
		
	}
	
	public void Reposition(Vector3 pos)
	{
		// Keeps the base centred half its height above pos and the tower the same offset above the
		// base.
		base_torre.transform.position = new Vector3(pos.x, pos.y+base_ext_y, pos.z);
		transform.position = base_torre.transform.position + ponto_lig;
	}
	
	void ClampValues()
	{
		cost = Mathf.Clamp(cost, 0, 9999);
		damage = Mathf.Clamp(damage, 1, 999);
		cooldown = Mathf.Clamp(cooldown, 0.1f, 99);
		aquireTarget_range = Mathf.Clamp(aquireTarget_range, 50, 9999);
	}
	
	public void AdjustCost()
	{
		cost += cost_adjust;
	}
	
	public void ResetCost()
	{
		cost = starting_cost;
	}	
	
	void ConfigureHead(){
	}
	
	void ConfigureWeapons()
	{
		target = null;		
		ResetTimer();
		
		weapon_array = new UnityScript.Lang.Array(weapons);
	}
	
	void ConfigureMiniMapMarker()
	{
		minimap_mark = transform.Find("Minimap_marker").GetComponent<Renderer>();
		if(minimap_mark != null)
			minimap_mark.enabled = true;
	}	
	
	public void SetColor(Color color)
	{
		renderer.material.color = color;
		
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		foreach (Renderer r in renderers)
			r.material.color = color;
	}
	
	/// <summary>
	/// Unknown strings leave both state and stateSwitch unchanged.
	/// </summary>
	public void SwitchState(string new_state)
	{
		switch(new_state)
		{
			case "active":
				state = TOWstate.ACTIVE;
				stateSwitch = true;
				break;
			
			case "enable":
				state = TOWstate.BUILD_EN;	
				stateSwitch = true;
				break;
			
			case "disable":
				state = TOWstate.BUILD_DIS;
				stateSwitch = true;
				break;
				
			
		} 
	}
	
	public TOWstate GetState()
	{
		return state;
	}
	
	void Update () 
	{
		
		
		switch(state)
		{
			case TOWstate.ACTIVE:
				ActiveState();
				break;
			
			case TOWstate.BUILD_EN:
				Build_EnabledState();
				break;
			
			case TOWstate.BUILD_DIS:
				Build_DisabledState();
				break;
		}
	}
	
	void Build_EnabledState()
	{
		if(stateSwitch)
		{
			SetColor(enabled_color);
			stateSwitch = false;
		}
	}
	
	void Build_DisabledState()
	{
		if(stateSwitch)
		{
			SetColor(disabled_color);
			stateSwitch = false;
		}
	}
	
	void ActiveState()
	{
		if(stateSwitch)
		{
			SetColor(active_color);
			stateSwitch = false;
		}
		
		AquireTarget();
	}
	
	void AquireTarget()
	{
		
		if(Timer <= 0)
		{
			ScanForTargets();
			ResetTimer();	
		}
		Timer -= Time.deltaTime;
			
		if(TargetIsLocked())
		{
			// A locked target that moves out of range is released, and a later scan finds a new
			// one.
			if(Distance(target) <= aquireTarget_range)
				ShootTarget();
			else
				ReleaseTarget();
		}
	}
	
	public void ResetCooldown()
	{
		cooldownTimer = cooldown;
	}
	
	public void ResetTimer()
	{
		Timer = 0;
	} 
	
	void ScanForTargets()
	{
	
		Collider[] cols = Physics.OverlapSphere(transform.position, aquireTarget_range);
		GameObject min_obj = null;
		// Starting from the range means only ships within range can win, and a tie at equal
		// distance goes to the later collider.
		float min_dist = aquireTarget_range;
		bool found;
		
		// An existing lock is kept, so scanning never switches to a closer ship.
		if(! TargetIsLocked())
		{
			found = false;
			
			foreach (Collider obj in cols) 
			{
				
				
				if(obj.gameObject.GetComponent<Spaceship>())
				{	
					if(obj.gameObject.GetComponent<Spaceship>().faction != faction)
					{
						if(Distance(obj.gameObject) <= min_dist)
						{
							
							min_obj = obj.gameObject;
							min_dist = Distance(obj.gameObject);
							found = true;
						}
					}
				}
			}
			if(found)
				LockTarget(min_obj);
		}
	}
	
	
	public void ReleaseTarget()
	{
		target = null;
	}
	
	public void LockTarget(GameObject newTarget)
	{
		target = newTarget;
	}
	
	public bool TargetIsLocked()
	{
		return(target != null);
	}
	
	void ShootTarget()
	{
		transform.LookAt(target.transform.position);
		// The cooldown counts down only while the tower aims at a target, so a 2 second cooldown
		// needs 2 seconds of locked, in-range frames between volleys.
		cooldownTimer -= Time.deltaTime;
		if(cooldownTimer <=0)
		{
			Debug.DrawLine(transform.position, target.transform.position, new Color(1, 0 ,0, 1), 0.1f);
			
			
			// Each weapon mount spawns its own projectile with the tower's rotation, so a volley
			// holds one shot per entry in weapons; damage is truncated to an int.
			foreach (GameObject obj in weapon_array) 
			{	
				GameObject proj = (GameObject)Instantiate(projectile, obj.transform.position, transform.rotation);
				proj.GetComponent<Projectile>().SetProjectile(target, faction, (int)damage, seekerShots, areaShots);
			}
			ResetCooldown();
		}
	}
	
	public float Distance (GameObject target)
	{
		return Vector3.Distance(target.transform.position, transform.position);
	}
	
	void FixedUpdate ()
	{
		
	}
	
	void OnGUI ()
	{
	}
	
	void OnCollisionEnter (Collision collision)
	{
		Debug.Log("collide");
		rigidbody.Sleep();
	}
	
	void OnCollisionExit (Collision collision)
	{
		Debug.Log("collide");
	}
	
	public Color GetActiveColor() {return active_color;}
	
	public void Die()
	{
		Destroy (this.gameObject);
	}
	
	public void SetFaction(Factions fac) { faction = fac; }
}
