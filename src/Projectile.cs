/*
 * Short-lived shot fired by Tower. SetProjectile gives it a target, faction and damage and tints
 * it by faction, and the shot destroys itself one second after Start. On touching an Enemy-tagged
 * collider, or the Plane-tagged ground while a target is set, Hit applies damage and an optional
 * one-off slow. Trespassers pass through enemies instead of being destroyed.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	private int damage = 0;
	private GameObject target;
	
	private bool seeker;
	
	public bool trespasser;
	public bool slow_effect;
	public float slow_time;
	public float slow_power;

	
	private Factions faction;
	
	private float timer;
	
	void Awake()
	{
		SetFaction(Factions.NEUTRAL);
	}
	
	void Start()
	{
		timer = 1.0f;
	}
	
	void Update()
	{
		
		timer -= Time.deltaTime;
		
		if(timer <= 0)
			Destroy (this.gameObject);
		
	}
	
	
	public void Hit(GameObject enemyGO, Spaceship enemySS)
	{ 
		if(slow_effect)
		{
			// A ship that already carries a SpeedEffect gets no second one, so slows never stack.
			if(enemyGO.GetComponent("SpeedEffect") == null)
			{
				Debug.Log("SLOW HIT");
				SpeedEffect speed_effect = enemyGO.AddComponent<SpeedEffect>();
				speed_effect.time = slow_time;
				speed_effect.power = slow_power;
				
			}
		}
	
	
		enemySS.DealDamage(damage);
			Debug.Log("HIT");
			if(!trespasser)
				Destroy(this.gameObject);
	
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == "Enemy") 
		{
			Spaceship enemySS = collider.GetComponent<Spaceship>();
			if(enemySS)
			{
				Hit(collider.gameObject, enemySS);
			}
		}
		else if(collider.tag == "Plane")
		{
			// Reaching the ground counts as hitting the locked target wherever it is, unless the
			// shot is a trespasser, which just vanishes.
			if(target)
			{
				if(trespasser)
				{
					Destroy(this.gameObject);
				}
				else
				{
					Hit(target.gameObject, target.GetComponent<Spaceship>());
				}
			}
		}
	}
	
	public void SetProjectile(GameObject tar, Factions fac, int dam, bool seek, bool _area)
	{
		
		SetTarget(tar);
		SetFaction(fac);
		SetDamage(dam);
		seeker = seek;
		
		switch(faction)
		{
			case Factions.PLAYER:
				this.renderer.material.color = new Color(0 , 0 , 1);
			break;
			
			case Factions.ENEMY:
				renderer.material.color = new Color(1 , 0, 0);
			break;
		}
	}
	
	public void SetTarget(GameObject tar) { target = tar; }
	
	public void SetFaction(Factions fac) { faction = fac; }
	
	public void SetDamage(int dam) { damage = dam; }
}
