/*
 * Lets the player select a ship with the mouse and steer it. A left click while the pointer is
 * over the ship selects it, and a left click elsewhere without Left Control deselects it. Holding
 * the right button on a selected ship raycasts from the camera and sends MoveTo with the ground
 * point to the Spaceship. Update shows the selection on the selection marker and turns the minimap
 * marker green. When a Builder is attached and the ship is ACTIVE, OnGUI draws a build button over
 * the ship that opens a row of one button per building name, and clicking one builds it.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
	public Spaceship spaceship;
	
	private Builder builder;
	
	public GameObject selection;
	
	
	private Renderer sel;
	
	private Renderer marker;
	
	private Color player_color;
	
	private Camera cam;
	
	private bool isSelected;
	private bool isMouseOver;
	
	private bool controlKey;
	
	
	public float button_size = 40;
	
	private bool isBuilder;
	
	
	/// <summary>
	/// 1 shows the single build button and 2 shows the row of building buttons; any other value
	/// draws nothing.
	/// </summary>
	private int interfaceState = 1;
	public object buildings;
	public object building_names;
	public Texture2D[] GUIbuttons;
	
	
	void Awake()
	{
		spaceship = GetComponent<Spaceship>();
		cam	= GameObject.Find("_cam_Main Camera").camera;
		builder = GetComponent<Builder>();
	}
	
	void Start () 
	{
		isSelected = false;
		isMouseOver = false; 
		ConfigColor();
		if(builder)
			ConfigBuilder();
	}
	
	void ConfigColor()
	{
		player_color = spaceship.GetFactionColor();
		
		sel = transform.Find("_obj_SelectionMarker").GetComponent<Renderer>();
		if(!marker)
			marker = spaceship.minimap_mark;
		if(sel)
		{
			sel.enabled = false;
			sel.material.color = player_color;
		}
	}
	
	/// <summary>
	/// Copies the name of each object in the builder's buildings array into building_names in the
	/// same order, so a button's index is also its build index.
	/// </summary>
	void ConfigBuilder()
	{
		isBuilder = true;
		
		UnityScript.Lang.Array array = builder.GetBuildingsArray();
		
		UnityScript.Lang.Array names = new UnityScript.Lang.Array();
		building_names = names;
		for(int i = 0 ; i < array.length ; i++)
			names.Push(((Object)array[i]).name);
		
	}
	
	
	void Update()
	{
		checkInput();
		
		
		if(isSelected)
		{		
			if(selection != null)
				sel.enabled = true;
			if(marker != null)
				marker.material.color = Color.green;
		}
		else
		{
			if(selection != null)
				selection.renderer.enabled = false;
			if(marker != null)
				marker.renderer.material.color = player_color;
		}
		
		
	}
	
	void checkInput()
	{
		if(Input.GetKey (KeyCode.LeftControl))
			controlKey = true;
		else
			controlKey = false;
		
	
				
		if(Input.GetMouseButtonDown(0))
		{			
			
			if(isMouseOver)
			{	
				if(controlKey)
					isSelected = true;
				else
					isSelected = true;
			}	
			else
			{
				if(! controlKey)
					isSelected = false;
			}
		}
		
		
		if(Input.GetMouseButton(1))
		{
			if(isSelected)
			{
				
 				// A move is sent only for a hit within 1000 units, and y is zeroed so the target
 				// lies on the ground plane.
 				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
 				RaycastHit hit = new RaycastHit();
 				if (Physics.Raycast (ray, out hit, 1000))
 				{
 					Debug.DrawRay (ray.origin, hit.point - ray.origin, Color.yellow);
 					Vector3 pos = hit.point;
 					pos.y = 0;
 					spaceship.SendMessage("MoveTo", pos);
 				
 				}
 			}
		}
	}
	
	
	
	
	void OnMouseEnter ()
	{
		
		isMouseOver = true;
		Debug.Log("mouse over " + name);
	
    }
	
	void OnMouseExit ()
	{		
		isMouseOver = false;
    }
	
	void OnGUI()
	{
		if(isBuilder && spaceship.GetState() == SSstate.ACTIVE)
		{				
			float height = Screen.height;				
			// GUI rectangles count y from the top, so the ship's screen y is flipped as height
			// minus p.y.
			Vector3 p = cam.WorldToScreenPoint(transform.position);			
			switch(interfaceState)
			{
				case 1:				
					// The tooltip label is drawn every frame in this state.
					if(GUI.Button(new Rect(p.x - button_size/2,  height - p.y - button_size/2,
								button_size, button_size), new GUIContent(GUIbuttons[0], "Open build options")))
						interfaceState = 2;
						GUI.Label(new Rect(Input.mousePosition.x + 10, height - Input.mousePosition.y, 100, 20), GUI.tooltip);
					break;					
					
				case 2:	//build buildings!
			
					UnityScript.Lang.Array names = (UnityScript.Lang.Array)building_names;
					// Button i sits i button widths to the right of the ship; with size 40, the
					// third button's left edge is at p.x + 60.
					for(int i = 0 ; i < names.length ; i++)
					{				
						if(GUI.Button(new Rect(p.x + i*button_size - button_size/2,  height - p.y - button_size/2,
								  button_size,  button_size),
								  new GUIContent(GUIbuttons[1], "Build " + (names[i] as string))))
								  {
					 				Build(i);
					 				interfaceState = 1;
					 			}
					}
					GUI.Label(new Rect(Input.mousePosition.x + 10, height - Input.mousePosition.y, 200, 20), GUI.tooltip);
					break;
					
				
				default:
					break;
			}	
		}
	}
	
	/// <summary>
	/// The new building is placed 20 units along world z from this ship.
	/// </summary>
	void Build(int index)
	{
		Vector3 pos = transform.position;
		pos.z += 20;
		
		builder.BuildAtPosition(index, pos);
	}
	
	public bool IsSelected()
	{
		return isSelected;
	}
	
	public void Select() { isSelected = true; }
	public void Deselect() { isSelected = false; }
	public void ToggleSelect(){ isSelected = ! isSelected;}
	
	public bool IsMouseOver()
	{
		return isMouseOver;
	}
	
	
	
}
