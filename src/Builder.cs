/*
 * Spawns one of the buildings prefabs for this spaceship's faction after charging that faction
 * money. Awake caches the Spaceship on this object and the GameManager on the Allmighty object.
 * Start copies the prefab list into a UnityScript array, which BuildAtPosition and
 * GetBuildingsArray both read, so both depend on Start having run.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Builder : MonoBehaviour
{
    public GameObject[] buildings;

    private object buildings_array;

    public int buildIndex;

    private Spaceship spaceship;

    private GameManager gameManager;

    public virtual void Awake()
    {
        spaceship = (Spaceship)GetComponent(typeof(Spaceship));
        gameManager = (GameManager)GameObject.Find("Allmighty").GetComponent(typeof(GameManager));
    }

    public virtual void Start()
    {
        buildings_array = new UnityScript.Lang.Array(buildings);
    }

    public virtual UnityScript.Lang.Array GetBuildingsArray()
    {
        return (UnityScript.Lang.Array)buildings_array;
    }

    public virtual void BuildAtPosition(int index, Vector3 position)
    {
        if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this, "buildings_array", new object[] { index }), null))
        {
            // Every building costs a flat 100 whatever its index, and nothing is spawned when
            // SpendMoney returns false.
            if (gameManager.SpendMoney(100, spaceship.faction))
            {
                GameObject building = (GameObject)Instantiate((UnityEngine.Object)RuntimeServices.GetSlice(this, "buildings_array", new object[] { index }), position, Quaternion.identity);
                // The new Spaceship's StartBuilding is called before its faction is set to this
                // builder's faction.
                UnityRuntimeServices.Invoke((Spaceship)building.GetComponent(typeof(Spaceship)), "StartBuilding", new object[0], typeof(MonoBehaviour));
                ((Spaceship)building.GetComponent(typeof(Spaceship))).faction = spaceship.faction;
            }
        }
        else
        {
            Debug.Log("Building does not exist");
        }
    }
}
