/*
 * Turns the chosen Direction into a unit vector on the X–Z plane at Start: LEFT gives +X, RIGHT
 * gives −X, UP gives +Z and DOWN gives −Z, and other values leave it zero.
 */
using System;
using UnityEngine;

[Serializable]
public class DirectionMover : MonoBehaviour
{
    public Direction direction;

    private Vector3 vec;

    public virtual void Start()
    {
        if (direction == Direction.LEFT)
            vec = new Vector3(1f, 0f, 0f);
        else if (direction == Direction.RIGHT)
            vec = new Vector3(-1f, 0f, 0f);
        else if (direction == Direction.UP)
            vec = new Vector3(0f, 0f, 1f);
        else if (direction == Direction.DOWN)
            vec = new Vector3(0f, 0f, -1f);
    }

    public virtual void Update()
    {
    }
}
