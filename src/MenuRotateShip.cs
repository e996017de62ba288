/*
 * Spins its object about the vertical axis by 0.3 degrees on each physics step.
 */
using UnityEngine;

public class MenuRotateShip : MonoBehaviour
{

	void FixedUpdate()
	{
		Vector3 angles = transform.eulerAngles;
		angles.y += 0.3f;
		transform.eulerAngles = angles;
	}
}
