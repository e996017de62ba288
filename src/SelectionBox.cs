/*
 * Trigger volume that selects ships: each collider tagged Spaceship that enters gets Select on its
 * PlayerControl. One that leaves is deselected while deselect is true. With deselect false, the
 * lowercase update method destroys the box when it is called.
 */
using UnityEngine;

public class SelectionBox : MonoBehaviour
{
	public bool deselect = true;
	
	
	void OnTriggerEnter (Collider collider)
	{
	
		if (collider.tag == "Spaceship")
		{
			PlayerControl p = collider.GetComponent("PlayerControl") as PlayerControl;
			Debug.Log("selected " + collider.name);
			if(p)
			{
				 Debug.Log("selected " + collider.name);
				 p.Select();
			}
			
		}
	}
	
	void OnTriggerExit (Collider collider)
	{
		if(collider.tag == "Spaceship")
		{
			PlayerControl p = collider.GetComponent("PlayerControl") as PlayerControl;
			if(p)
			{
				if(deselect)
					 p.Deselect();
			}
		}
	}
	
	public void update ()
	{
		if(! deselect)
			Destroy(this.gameObject);
	}
}
