/*
 * A behaviour with empty Start and Update, so it does nothing.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{

	void Start()
	{
		
	}

	void Update()
	{
		
	}

	
}
