/*
 * Gives an active spaceship an automatic weapon that locks onto the nearest Spaceship of another
 * faction within range and fires projectiles at it. Update does nothing unless the state is
 * ACTIVE. A 0.1 s timer throttles scanning, and a scan only searches when nothing is locked. A
 * locked target is shot while it stays within aquireTarget_range and is released once it moves
 * beyond that range, so the next scan can pick a new target.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Fighter : MonoBehaviour
{
    public float nextTime;

    public float damage;

    public float cooldown;

    public float ccd;

    public bool seekerShots;

    public float aquireTarget_range;

    public GameObject[] weapons;

    private object weapon_array;

    public GameObject projectile;

    private GameObject target;

    /// <summary>
    /// Holds a boxed float, so Update compares and subtracts it through dynamic operator calls.
    /// </summary>
    private object Timer;

    private Spaceship spaceship;

    public virtual void Awake()
    {
        spaceship = (Spaceship)GetComponent(typeof(Spaceship));
    }

    public virtual void Start()
    {
        target = null;
        ResetTimer();
        weapon_array = new UnityScript.Lang.Array(weapons);
    }

    public virtual void Update()
    {
        SSstate currentState = spaceship.GetState();
        if (currentState == SSstate.ACTIVE)
        {
            // The check comes before the subtraction, so a scan runs on the first frame that
            // begins with the timer at or below zero.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Timer, 0f)))
            {
                ScanForTargets();
                ResetTimer();
            }
            Timer = RuntimeServices.InvokeBinaryOperator("op_Subtraction", Timer, Time.deltaTime);
            if (TargetIsLocked())
            {
                if (!(Distance(target) > aquireTarget_range))
                    ShootTarget();
                else
                    ReleaseTarget();
            }
        }
    }

    public virtual void ResetCooldown()
    {
        ccd = cooldown;
    }

    public virtual void ResetTimer()
    {
        Timer = 0.1f;
    }

    public virtual void ScanForTargets()
    {
        Factions fc = spaceship.faction;
        Collider[] entities = Physics.OverlapSphere(transform.position, aquireTarget_range);
        GameObject nextTarget = null;
        // Starting at the full range keeps a collider whose centre lies exactly at the range
        // eligible. OverlapSphere hits that touch the sphere only by their bounds, with centres
        // farther out, are filtered out by the distance test.
        float dist = aquireTarget_range;
        if (!TargetIsLocked())
        {
            bool hasDetectedEnimies = false;
            for (int i = 0; i < entities.Length; i++)
            {
                // dist shrinks to each qualifying collider's distance, so the nearest one wins.
                if (entities[i].gameObject.GetComponent(typeof(Spaceship)) && ((Spaceship)entities[i].gameObject.GetComponent(typeof(Spaceship))).faction != fc && !(Distance(entities[i].gameObject) > dist))
                {
                    nextTarget = entities[i].gameObject;
                    dist = Distance(entities[i].gameObject);
                    hasDetectedEnimies = true;
                    Debug.Log(RuntimeServices.op_Addition(entities[i].name, Distance(entities[i].gameObject)));
                }
            }
            if (hasDetectedEnimies)
            {
                LockTarget(nextTarget);
            }
        }
    }

    public virtual float Distance(GameObject obj)
    {
        return Vector3.Distance(transform.position, obj.transform.position);
    }

    public virtual void ReleaseTarget()
    {
        target = null;
    }

    public virtual void LockTarget(GameObject newTarget)
    {
        target = newTarget;
        Debug.Log(RuntimeServices.op_Addition("Target Locked : ", target.name));
    }

    public virtual bool TargetIsLocked()
    {
        // Unity's overloaded comparison also treats a destroyed GameObject as null, so a destroyed
        // target counts as released.
        return target != null;
    }

    public virtual void ShootTarget()
    {
        // The cooldown only counts down while a target is in range. A ccd at or below zero fires
        // at once, and ccd then restarts at cooldown.
        ccd -= Time.deltaTime;
        if (!(ccd > 0))
        {
            Debug.DrawLine(transform.position, target.transform.position, new Color(1f, 0f, 0f, 1f), 0.1f);
            IEnumerator weaponEnumerator = UnityRuntimeServices.GetEnumerator(weapon_array);
            while (weaponEnumerator.MoveNext())
            {
                object weapon = weaponEnumerator.Current;
                // Spawns one projectile per weapons entry, at that entry's transform position and
                // rotation. The damage is truncated to an int, so 7.9 deals 7.
                GameObject shot = (GameObject)Instantiate(projectile, (Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(weapon, "transform"), "position"), (Quaternion)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(weapon, "transform"), "rotation"));
                ((Projectile)shot.GetComponent(typeof(Projectile))).SetProjectile(target, spaceship.faction, (int)damage, seekerShots, false);
            }
            ResetCooldown();
        }
    }
}
