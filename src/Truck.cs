/*
 * Drives the truck's body left or right at speed while a move button is held and stops it when
 * the button is released.
 */
using UnityEngine;

public enum DurectionTruck
{
    left,
    right
}

public class Truck : Singleton<Truck> {

    public float speed = 2f;
    Rigidbody2D body;

    void Start () {
        body = GetComponent<Rigidbody2D>();
    }

    public void TruckMove(bool isMove, DurectionTruck direction)
    {
        Vector2 velocity = body.velocity;
        if (isMove)
            velocity.x = direction == DurectionTruck.right ? speed : -speed;
        else
            velocity.x = 0;
        body.velocity = velocity;
    }
}
