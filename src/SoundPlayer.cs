/*
 * A behaviour whose Update is empty, so it does nothing each frame.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
	void Update()
	{
		
	}
}
