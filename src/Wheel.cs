/*
 * Empty component with only a parameterless constructor that does nothing.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public Wheel()
    {
    }
}
