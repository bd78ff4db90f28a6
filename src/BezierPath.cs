/*
 * A smooth curve through a list of points: Interpolate puts two control points beside each point,
 * along the line from its neighbour before to its neighbour after, at scale times the segment
 * length; GetDrawingPoints2 samples the cubic pieces. One point gives that point, two a straight
 * segment.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierPath {

    const int SEGMENTS_PER_CURVE = 8;
    List<Vector3> controlPoints = new List<Vector3>();

    public void Interpolate(List<Vector3> segmentPoints, float scale)
    {
        controlPoints.Clear();
        int count = segmentPoints.Count;
        for (int i = 0; i < count; i++)
        {
            Vector3 p = segmentPoints[i];
            Vector3 prev = i > 0 ? segmentPoints[i - 1] : p;
            Vector3 next = i < count - 1 ? segmentPoints[i + 1] : p;
            Vector3 tangent = (next - prev).normalized;

            if (i > 0)
                controlPoints.Add(p - tangent * Vector3.Distance(p, prev) * scale);
            controlPoints.Add(p);
            if (i < count - 1)
                controlPoints.Add(p + tangent * Vector3.Distance(next, p) * scale);
        }
    }

    public List<Vector3> GetDrawingPoints2()
    {
        List<Vector3> drawingPoints = new List<Vector3>();
        if (controlPoints.Count == 1)
            drawingPoints.Add(controlPoints[0]);

        for (int c = 0; c + 3 < controlPoints.Count; c += 3)
        {
            for (int j = c == 0 ? 0 : 1; j <= SEGMENTS_PER_CURVE; j++)
            {
                float t = j / (float)SEGMENTS_PER_CURVE;
                float u = 1 - t;
                drawingPoints.Add(u * u * u * controlPoints[c] + 3 * u * u * t * controlPoints[c + 1]
                    + 3 * u * t * t * controlPoints[c + 2] + t * t * t * controlPoints[c + 3]);
            }
        }
        return drawingPoints;
    }
}
