/*
 * Each frame, moves the object on the X–Z plane by the Horizontal and Vertical input axes times
 * speed and frame time.
 */
using System;
using UnityEngine;

[Serializable]
public class AxisMover : MonoBehaviour
{
    private Vector3 forca;

    public float speed;

    public virtual void Update()
    {
        forca.x = Input.GetAxis("Horizontal");
        forca.z = Input.GetAxis("Vertical");
        forca *= speed;
        transform.position = transform.position + forca * Time.deltaTime;
    }
}
