/*
 * Multiplies the attached Spaceship's speed by power, then restores the saved speed and removes
 * itself once time runs out.
 */
using UnityEngine;

public class SpeedEffect : MonoBehaviour
{
	public float time;
	public float power;
	private float normal_speed;
	
	private Spaceship spaceship;
	
	void Start()
	{
		spaceship = GetComponent<Spaceship>();
		normal_speed = spaceship.speed;
		spaceship.speed = spaceship.speed * power;
	}
	
	void Update ()
	{
		time -= Time.deltaTime;
		if(time <=0)
		{
			spaceship.speed = normal_speed;
			Destroy(this);	
		}
	}
}
