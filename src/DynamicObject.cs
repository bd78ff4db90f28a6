/*
 * Plain data holder pairing a 2D rigidbody with a velocity.
 */
using UnityEngine;

public class DynamicObject
{
    public Rigidbody2D rb;  //Rigidbody 2d from unity
    public Vector2 velocity; //Velocity from unity
}
