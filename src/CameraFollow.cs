/*
 * Each frame moves the camera toward toPosition. Once the target is at least moveShift units away
 * horizontally, it retargets to the pointsX entry nearest the target's x. Setup waits 0.1 s, then
 * reads playArea and toPosition.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject target;
    public float speed = 1f;
    public Vector3 toPosition;
    public float moveShift = 2;
    public float parkShift = 1;
    public Vector2 min;
    public Bounds playArea;
    public int[] pointsX;
    private int curPoint;

    private void StartInit()
    {
        playArea = DrawLineManager.instance.bounds;
        toPosition = transform.position;
    }

    private int GetNearestPosition()
    {
        int sp = 0;
        float minDist = 100000;
        float cp = target.transform.position.x;
        for (int i = 0; i < pointsX.Length; i++)
        {
            // Strict less-than keeps the first index on ties; with {0, 10, 20} and a target x of
            // 13, index 1 wins.
            float dxdist = Mathf.Abs(cp - pointsX[i]);
            if (dxdist < minDist)
            {
                minDist = dxdist;
                sp = i;
            }
        }
        return sp;
    }

    // Use this for initialization
    void Start()
    {
        toPosition = transform.position;
        Invoke("StartInit", 0.1f);        
    }

    void LateUpdate()
    {
        float curDiff = target.transform.position.x - transform.position.x;

        // retarget when the target moves far away
        if (Mathf.Abs(curDiff) >= moveShift)
        {
            int curpt = GetNearestPosition();
            // pointsX must not be empty here.
            toPosition.x = pointsX[curpt];
        }

        // Covers a deltaTime times speed share of the remaining gap each frame, so the approach
        // slows as it nears toPosition.
        transform.position = Vector3.Lerp(transform.position, toPosition, Time.deltaTime * speed);
    }

}
