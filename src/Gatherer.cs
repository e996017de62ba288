/*
 * Periodically credits money to the spaceship's faction and floats the amount above the ship on
 * screen. Start reads the gather period from the GameManager's time_step. While the spaceship is
 * ACTIVE, FixedUpdate counts the period down and calls Gather, which adds quantity and turns on
 * the label that OnGUI moves upward.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Gatherer : MonoBehaviour
{
    public int quantity;

    private string str;

    private bool str_bool;

    private float strY;

    public float max_strY;

    private float timer;

    private float ctimer;

    private GameManager gameManager;

    private Spaceship spaceship;

    public virtual void Awake()
    {
        spaceship = (Spaceship)GetComponent(typeof(Spaceship));
        gameManager = (GameManager)GameObject.Find("Allmighty").GetComponent(typeof(GameManager));
    }

    public virtual void Start()
    {
        timer = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(gameManager, "time_step"));
        ResetTimer();
    }

    public virtual void ConfigString()
    {
        str_bool = false;
        str = quantity.ToString();
        strY = 0;
    }

    public virtual void ResetTimer()
    {
        ctimer = timer;
    }

    public virtual void FixedUpdate()
    {
        if (spaceship.GetState() == SSstate.ACTIVE)
        {
            // The test comes before the decrement, so with a time_step of 2 the first gather
            // arrives after about 2 seconds of ACTIVE time and then repeats at that period.
            if (!(ctimer > 0))
            {
                Gather();
                ResetTimer();
            }
            ctimer -= Time.fixedDeltaTime;
        }
    }

    public virtual void Gather()
    {
        ConfigString();
        str_bool = true;
        gameManager.AddMoney(quantity, spaceship.faction);
    }

    public virtual void OnGUI()
    {
        if (str_bool)
        {
            str = quantity.ToString();
            float bottom = Screen.height;
            Camera cam = GameObject.Find("_cam_Main Camera").camera;
            Vector3 posi = cam.WorldToScreenPoint(transform.position);
            // Screen-point Y is measured from the bottom and GUI Y from the top. With a screen
            // height of 600, a posi.y of 200 and a strY of 10, the label sits at y 390.
            Rect rect = new Rect(posi.x, bottom - posi.y - strY, 5, 2);
            GUI.Label(rect, str);
            if (!(strY > max_strY))
                strY += 1;
            else
                str_bool = false;
        }
    }
}
