/*
 * Each frame the bomb looks for any PlayObjects-layer collider within 0.5 units. On a hit it hides
 * its sprite and collider, flings five child pieces outward and turns on its particle effect; half
 * a second later the pieces are frozen and lose their colliders.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{

    private Transform tr;
    private Rigidbody2D[] bombPieces;
    private CircleCollider2D bombCollider;
    private SpriteRenderer sr;

    public ParticleSystem ps;

    // Use this for initialization
    void Start()
    {
        tr = transform;
        bombPieces = GetComponentsInChildren<Rigidbody2D>();
        bombCollider = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// bombPieces needs at least six bodies; index 0 is never touched.
    /// </summary>
    private void StopPieces()
    {
        for (int i = 1; i < 6; i++)
        {
            bombPieces[i].isKinematic = true;
            bombPieces[i].GetComponent<Collider2D>().enabled = false;
        }
    }

    private void Impulse(Rigidbody2D body, Vector2 dir)
    {
        body.isKinematic = false;
        // Unparented so the piece moves on its own instead of with the bomb.
        body.transform.parent = null;
        // Diagonal directions are not normalized, so (1, 1) gives an impulse of about 14.1 against
        // 10 for the axis directions.
        body.AddForce(dir * 10f, ForceMode2D.Impulse);
        Invoke("StopPieces", 0.5f);
    }   

    // Update is called once per frame
    void Update()
    {
        // find play objects within the circle
        Collider2D[] cb = Physics2D.OverlapCircleAll(tr.position, 0.5f, 1 << LayerMask.NameToLayer("PlayObjects"));
        if (cb.Length > 0)
        {
            enabled = false;
            bombCollider.enabled = false;
            sr.color = new Color(0,0,0,0);
            Impulse(bombPieces[1], new Vector2(0, 1));
            Impulse(bombPieces[2], new Vector2(1, 0));
            Impulse(bombPieces[3], new Vector2(-1, 0));
            Impulse(bombPieces[4], new Vector2(1, 1));
            Impulse(bombPieces[5], new Vector2(-1, 1));
            ps.gameObject.SetActive(true);
        }
    }
}
