/*
 * Loads the recorded lines stored for a level and draws each one as a static, smoothed copy of
 * DrawLinePrefab. Draw picks the record id and asks RecorderDrawLines to read it, then DrawLine
 * builds one object for each LineRecord.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawHelpLines : Singleton<DrawHelpLines>
{

    public GameObject DrawLinePrefab;        
    public float width = 0.2f;
    public Color color = Color.white;
    public float step = 1;
    public float bezierScale = 0.25f;

    private void DrawLine(LineRecord rline)
    {
        // Placed one unit lower on z than this object.
        GameObject go = (GameObject)Instantiate(DrawLinePrefab, transform.position - new Vector3(0, 0, 1), DrawLinePrefab.transform.rotation);
        go.tag = "HelpLines";

        SpriteRenderer[] pointsLine = go.GetComponentsInChildren<SpriteRenderer>();
        LineRenderer line = go.GetComponent<LineRenderer>();
        line.sortingOrder = 11;
        PolygonCollider2D polyCollider = go.GetComponent<PolygonCollider2D>();
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();

        // The prefab needs at least two child sprites. Both are hidden, and the body is made
        // kinematic so the line stays in place.
        pointsLine[0].gameObject.SetActive(false);
        pointsLine[1].gameObject.SetActive(false);
        body.isKinematic = true;

        line.SetColors(color, color);
        line.SetWidth(width, width);
        
        BezierPath bezier = new BezierPath();
        // Points are smoothed through BezierPath using bezierScale before being copied into the
        // renderer.
        bezier.Interpolate(rline.line, bezierScale);
        List<Vector3> drawingPoints = bezier.GetDrawingPoints2();

        line.SetVertexCount(drawingPoints.Count);
        for (int i = 0; i < drawingPoints.Count; i++)
        {
            line.SetPosition(i, drawingPoints[i]);
        }

    }

    public void Draw(int level)
    {
        if (GameController.curWorld == LevelsWorlds.underwater)
        {
            // Underwater records use an offset of 1000, so level 5 there reads record 1005.
            level += 1000;
        }
        RecorderDrawLines.instance.ReadLines(level);
        foreach (LineRecord rline in RecorderDrawLines.instance.container.lines)
        {
            DrawLine(rline);
        }

    }

}
