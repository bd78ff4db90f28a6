/*
 * The cargo's target: raises eOnTarget once when an object carrying Cargo comes within radius and
 * eOnDropTarget once when it leaves.
 */
using UnityEngine;

public class TargetPosition : MonoBehaviour {

    public static string eOnTarget = "eOnTarget";
    public static string eOnDropTarget = "eOnDropTarget";
    public float radius = 0.5f;
    bool isOnTarget;

    void Update () {
        bool onTarget = false;
        foreach (Collider2D c in Physics2D.OverlapCircleAll(transform.position, radius))
        {
            if (c.GetComponent<Cargo>() != null) onTarget = true;
        }
        if (onTarget != isOnTarget)
        {
            isOnTarget = onTarget;
            EventManager.SetEvent(onTarget ? eOnTarget : eOnDropTarget, gameObject);
        }
    }
}
