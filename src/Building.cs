/*
 * Marks an object as buildable by default and, at Start, records its position raised by half its
 * collider's height.
 */
using System;
using UnityEngine;

[Serializable]
public class Building : MonoBehaviour
{
    public bool buildable;

    public Vector3 pos;

    public Building()
    {
        buildable = true;
    }

    public virtual void Start()
    {
        pos = transform.position;
        pos.y = pos.y + collider.bounds.extents.y;
    }

    public virtual void Update()
    {
    }
}
