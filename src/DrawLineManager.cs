/*
 * Turns touch input into solid, weighted strokes. Update runs a small state machine. On a press it
 * checks that the start spot is free and above the lower edge of the play area, freezes tagged
 * dynamic bodies and spawns a line object from the prefab. While the touch is held, sudden jumps
 * in cursor position are ignored, and a point is added only once the cursor has moved at least
 * step and the segment is clear of colliders. The Bezier-smoothed path is redrawn after each added
 * point. On release the path gets a closed polygon collider and a mass from its point count, and
 * physics resumes. The fields points, line, lineCollider, body, pointsLine and goLine belong to
 * the stroke in progress and are replaced on every StartDraw. BuildLine rebuilds saved strokes
 * with its own locals, and DestroyLastDraw removes the current stroke.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

/// <summary>
/// The box collider only supplies the play-area bounds: Start copies them and then disables it, so
/// it takes no part in the overlap and cast checks below.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class DrawLineManager : Singleton<DrawLineManager>
{
    [SerializeField]
    public GameObject[] TestGizmo;

    /// <summary>
    /// Event names raised through EventManager; the stop event carries the raw, unsmoothed point
    /// list.
    /// </summary>
    public static string eOnStartDraw = "OnStartDraw";
    public static string eOnstopDraw = "OnStopDraw";

    /// <summary>
    /// На сколько пользователь близко провел ко коллайдеру
    /// </summary>
    public float Hitdistance;

    /// <summary>
    /// На сколько новая точка далека от последней точки
    /// </summary>
    public float Pointdistance;

    /// <summary>
    /// Стутус линии
    ///     empty - пустота
    ///     toch - кликнули рисовать нельзя
    ///     draw - рисуем можно
    /// </summary>
    private LineStates lineState;

    /// <summary>
    /// Линейный объект для рисования линии
    /// </summary>
    public GameObject DrawLinePrefab;

    /// <summary>
    /// Толщина рисуемой линии
    /// </summary>
    public float width = 0.2f;

    /// <summary>
    /// Цвет рисуемой линии
    /// </summary>
    public Color color = Color.white;

    /// <summary>
    /// Минимальное расстояние между соседними точками линии
    /// </summary>
    public float step = 1;

    /// <summary>
    /// Уровень кривизны линии. Чем больше, тем она более крива.
    ///     [0 1]
    /// </summary>
    public float bezierScale = 0.25f;

    /// <summary>
    /// На каком растоянии друг от друга рисовать коллайдеры
    /// </summary>
    public float colliderAccuracy = 0.2f;

    /// <summary>
    /// На каком растоянии друг от друга точки, чтобы сотавлять механигм
    /// </summary>
    public float meshAccuracy = 0.2f;

    /// <summary>
    /// Проверять на попадании в пределы игрового пространства?
    /// </summary>
    public bool checkDrawBounds = true;

    public bool underwaterMode = false;
    public bool spaceMode = false;

    public GameObject extCamera;
    public float maxPositionDelta = 0.2f;

    public bool editHelpMode = false;

    private bool _lockInput = false;

    /// <summary>
    /// Setting the lock in either direction resets lineState to empty, so a stroke in progress is
    /// dropped without StopDraw running, and the line object stays as it is.
    /// </summary>
    public bool lockInput
    {
        get
        {
            return _lockInput;
        }
        set
        {
            lineState = LineStates.empty;
            _lockInput = value;
        }
    }

    public bool inDraw 
    {
        get
        {
            return lineState == LineStates.draw;
        }
    }

    /// <summary>
    /// Reset in Start and incremented once per StopDraw; DestroyLastDraw does not decrement it.
    /// </summary>
    public int figureCount = 0;

    enum LineStates { empty, toch, draw };

    /// <summary>
    /// Filled anew by FindDynamic at the start of each stroke; the stored velocities are what
    /// DynamicIsKinematic restores in space mode.
    /// </summary>
    List<DynamicObject> dynamicObjects;
    /// <summary>
    /// Границы игрового пространства
    /// </summary>
    public Bounds bounds;

    /// <summary>
    /// Точки, из которых состоит проведенная линия
    /// </summary>
    List<Vector3> points;
    /// <summary>
    /// Текущее местоположение курсора
    /// </summary>
    Vector3 curPosition;
    /// <summary>
    /// Последняя добавленная точка линии
    /// </summary>
    private Vector2 prevPosition { get { return points[points.Count - 1]; } }
    LineRenderer line;
    PolygonCollider2D lineCollider;
    Rigidbody2D body;
    /// <summary>
    /// Обводка начальной и конечной точки (начала и окончаниия рисования)
    /// </summary>
    SpriteRenderer[] pointsLine;
    /// <summary>
    /// The stroke being drawn, or the last one finished; the collision checks skip it and its two
    /// end markers so the line never blocks itself.
    /// </summary>
    public GameObject goLine;

    ExpoFiltr expoFltr;

    InputSystem inputSystem;

    void Start()
    {
        inputSystem = GetComponent<InputSystem>();

        // New lines are spawned at this position shifted by -1 on z, and the bounds are read after
        // this move, so it must come first.
        transform.position = new Vector3(0,0,0);

        if (this.DrawLinePrefab == null)
            Debug.LogError("DrawLinePrefab not set!");

        BoxCollider2D border = GetComponent<BoxCollider2D>();
        bounds = border.bounds;
        border.enabled = false;

        // Seeds curPosition without the jump filter, so later delta checks compare against a real
        // touch position.
        UpdateCurPosition(false);

        figureCount = 0;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Run through Invoke from OnStopControll, so input stays locked for 0.1 s after that event.
    /// </summary>
    void DelayStopControll()
    {
        lockInput = false;
    }

    void OnStopControll(System.Object arg)
    {
        Invoke("DelayStopControll",0.1f);
    }
    void OnStartControll(System.Object arg)
    {
        lockInput = true;
    }

    /// <summary>
    /// Scans every GameObject in the scene and keeps only those with both a DynamicTag and a
    /// Rigidbody2D, recording each body's velocity before it is frozen.
    /// </summary>
    void FindDynamic()
    {
        GameObject[] allGameObject = GameObject.FindObjectsOfType<GameObject>();

        dynamicObjects = new List<DynamicObject>();

        foreach (var go in allGameObject)
        {
            DynamicTag dt = go.GetComponent<DynamicTag>();
            Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
            if (dt != null && rb != null)
            {
                DynamicObject dynamicObject = new DynamicObject();
                dynamicObject.rb = rb;
                dynamicObject.velocity = rb.velocity;
                dynamicObjects.Add(dynamicObject);
            }
        }
    }

    /// <summary>
    /// Does nothing before the first FindDynamic. Velocities are put back only when releasing in
    /// space mode; in other modes the bodies resume without them.
    /// </summary>
    void DynamicIsKinematic(bool isKinematic)
    {
        if (dynamicObjects == null)
        {
            return;
        }
        foreach (var dynamicObject in dynamicObjects)
        {
            dynamicObject.rb.isKinematic = isKinematic;

            if (!isKinematic && spaceMode)
            {
                dynamicObject.rb.velocity = dynamicObject.velocity;
            }
        }
    }

    /// <summary>
    /// Converts the touch point to world space, then shifts it by the camera's z so the result sits
    /// back toward the z = 0 drawing plane.
    /// </summary>
    Vector3 GetRawPosition()
    {
        return Camera.main.ScreenToWorldPoint(inputSystem.touchPosition) - new Vector3(0, 0, Camera.main.transform.position.z);
    }

    void SetLinePoints(List<Vector3> drawingPoints)
    {
        line.SetVertexCount(drawingPoints.Count);

        for (int i = 0; i < drawingPoints.Count; i++)
        {
            line.SetPosition(i, drawingPoints[i]);
        }
    }

    /// <summary>
    /// A linear scan over all kept outline points, so a candidate within colliderAccuracy of any of
    /// them, not just the last, is dropped. This thins the outline and removes near-duplicate
    /// vertices.
    /// </summary>
    bool CanAddColliderPoint(List<Vector2> cpoints, Vector2 point)
    {
        foreach (var tpoint in cpoints)
        {
            if (Vector2.Distance(tpoint, point) <= colliderAccuracy)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The first point is always accepted; later ones must pass the spacing check.
    /// </summary>
    List<Vector2> AddColliderPoint(List<Vector2> cpoints, Vector2 point)
    {
        int count = cpoints.Count;

        if (count > 0)
        {
            if (CanAddColliderPoint(cpoints, point))
            {
                cpoints.Add(point);
            }
        }
        else
        {
            cpoints.Add(point);
        }

        return cpoints;
    }

    /// <summary>
    /// Offsets both segment ends by half the width along the perpendicular Cross(from - to,
    /// forward). Example: from (0,0) to (1,0) gives norm (-1,0,0) and perpendicular (0,1,0). With
    /// width 0.2 this adds (0,0.1) and (1,0.1); the same segment passed in reverse lands on the
    /// other side.
    /// </summary>
    List<Vector2> AddColliderPoints(List<Vector2> cpoints, Vector3 from, Vector3 to)
    {
        var norm = (from - to);

        var crossNorm = Vector3.Cross(norm, Vector3.forward);
        crossNorm.Normalize();

        var v1 = (Vector2)(width / 2 * crossNorm + from);
        var v2 = (Vector2)(width / 2 * crossNorm + to);

        cpoints = AddColliderPoint(cpoints, v1);
        cpoints = AddColliderPoint(cpoints, v2);
        return cpoints;
    }

    /// <summary>
    /// The forward pass traces one side of the stroke. The backward pass flips each segment, which
    /// moves the offset to the opposite side. Together they form one closed outline, set as path 0.
    /// </summary>
    void SetColliderPoints(List<Vector3> drawingPoints)
    {
        List<Vector2> colliderPoints = new List<Vector2>();

        for (int i = 1; i < drawingPoints.Count; i++)
        {
            colliderPoints = AddColliderPoints(colliderPoints, drawingPoints[i - 1], drawingPoints[i]);
        }

        for (int i = drawingPoints.Count-1; i > 0; i--)
        {
            colliderPoints = AddColliderPoints(colliderPoints, drawingPoints[i], drawingPoints[i - 1]);
        }

        lineCollider.SetPath(0, colliderPoints.ToArray());
    }

    /// <summary>
    /// Отрисовывает линию по точкам проведенной линии
    /// </summary>
    void RenderDrawLine()
    {
        // Only the rendered line is updated while drawing; the collider is built once, in
        // OnEndRenderDrawLine.
        BezierPath bezier = new BezierPath();
        bezier.Interpolate(points, bezierScale);
        List<Vector3> drawingPoints = bezier.GetDrawingPoints2();

        SetLinePoints(drawingPoints);
    }

    /// <summary>
    /// The same smoothing as RenderDrawLine, plus the collider outline; StopDraw calls it once, so
    /// the line and collider share one point set.
    /// </summary>
    void OnEndRenderDrawLine()
    {
        BezierPath bezier = new BezierPath();
        bezier.Interpolate(points, bezierScale);
        List<Vector3> drawingPoints = bezier.GetDrawingPoints2();

        SetLinePoints(drawingPoints);
        SetColliderPoints(drawingPoints);
    }
    /// <summary>
    /// Направление рисования
    /// </summary>
    Vector2 DrawDirection()
    {
        return (Vector2)(curPosition - points[points.Count - 1]).normalized;
    }

    /// <summary>
    /// Расстояние от последней точки до текущего положения курсора
    /// </summary>
    float DrawDistance()
    {
        return Vector2.Distance(curPosition, points[points.Count - 1]);
    }

    /// <summary>
    /// Можно ли добавить точку
    /// </summary>
    bool CanAddPoint(Vector2 point)
    {
        // Any collider within half the line width blocks the point, except objects tagged Water,
        // the stroke itself and its end markers.
        Collider2D[] circleHits = Physics2D.OverlapCircleAll(point, width / 2);
        foreach (var hit in circleHits)
        {
            if (hit.gameObject.CompareTag("Water"))
                continue;

            GameObject gameObj = hit.gameObject;
            if (hit != null && gameObj != goLine && gameObj != pointsLine[0].gameObject && gameObj != pointsLine[1].gameObject)
            {
                return false;
            }
        }
        return true;
    }

    bool CheckEqual(Vector2 p1, Vector2 p2, float accuracy)
    {
        // Compares per axis, like a square, not by radius: with accuracy 0.2, (0,0) and
        // (0.15,0.15) count as equal even though they are about 0.21 apart.
        var dp = p1 - p2;

        if (Mathf.Abs(dp.x) <= accuracy && Mathf.Abs(dp.y) <= accuracy)
            return true;
        
        return false;
    }

    bool CheckRoundPoints(Vector2 point)
    {
        // Checks against every raw point, so a stroke that doubles back onto itself within
        // meshAccuracy is refused there.
        foreach (var p in points)
        {
            if (CheckEqual(p, point, meshAccuracy))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Добавляет новую точку
    /// </summary>
    /// <param name="point"></param>
    void AddNewPoint(Vector2 point)
    {
        // All three checks must pass. A rejected point is simply dropped, and the end marker stays
        // on the last accepted point.
        if (CanAddPoint(point) && !CheckRoundPoints(point) && CheckForErrors(point))
        {
            points.Add(point);
            pointsLine[1].transform.position = point;
            RenderDrawLine();
        }
    }

    float HitValue(Vector2 from, Vector2 to, Vector2 direction, float distance, bool isY, bool isX)
    {
        // Mode is picked by the flags: only isY returns a y coordinate, only isX returns an x
        // coordinate, and both return a distance from 'from'. With no blocking hit, the target
        // value comes back unchanged.
        float fTo = 0;

        if (isY && !isX)
        {
            fTo = to.y;
        }
        else if (!isY && isX)
        {
            fTo = to.x;
        }
        else
        {
            fTo = Vector2.Distance(from, to);
        }

        // The margin is 0.6 times the width, added to the cast length and subtracted at a hit.
        // Example: width 0.2 gives 0.12, so moving up into a surface hit at y = 3 clamps y to
        // 2.88.
        float hitMargin = width / 2 + width / 10;

        // The cast is a thin circle (radius width/4), and the loop stops at the first hit that is
        // not Water or part of the stroke.
        var circleHits = Physics2D.CircleCastAll(from, width/4, direction, Mathf.Abs(distance) + hitMargin);
        foreach (var hit in circleHits)
        {
            GameObject gameObj = hit.collider.gameObject;

            if (gameObj.CompareTag("Water"))
                continue;
            if (hit.collider != null && gameObj != goLine && gameObj != pointsLine[0].gameObject && gameObj != pointsLine[1].gameObject)
            {
                if (isY && !isX)
                {
                    fTo = hit.point.y - hitMargin * Mathf.Sign(distance);
                }
                else if (!isY && isX)
                {
                    fTo = hit.point.x - hitMargin * Mathf.Sign(distance);
                }
                else
                {
                    fTo = Vector2.Distance(from, hit.point) - hitMargin * Mathf.Sign(distance);
                }
                break;
            }
        }

        return fTo;
    }

    /// <summary>
    /// Позволяет найти возможную линию обхода колизии
    /// </summary>
    bool FindCollider(out Vector2 hitPosition)
    {
        // Clamps the vertical and horizontal motion from the last point separately, so a blocked
        // axis is cut short while the other can still advance. Returns true if either axis
        // changed, with the clamped point in hitPosition.
        Vector2 v1 = prevPosition;
        Vector2 v2 = curPosition;
        hitPosition = v2;

        Vector2 norm = v2 - v1;
        Vector2 n = norm.normalized;

        Vector2 direction = new Vector2(0, n.y);
        hitPosition.y = HitValue(v1, v2, direction, norm.y, true, false);

        direction = new Vector2(n.x, 0);
        hitPosition.x = HitValue(v1, v2, direction, norm.x, false, true);

        return hitPosition.x != v2.x || hitPosition.y != v2.y;
    }

    /// <summary>
    /// Проверяет можно ли провести отрезок
    /// </summary>
    bool CheckForErrors(Vector2 toPoint)
    {
        // Casts along the whole segment and also stores the result in the public Hitdistance.
        Vector2 v1 = prevPosition;
        Vector2 v2 = toPoint;
        

        Vector2 norm = v2 - v1;

        Hitdistance = HitValue(v1, v2, norm, Vector2.Distance(v1, v2), true, true);

        // Exact equality holds only when no blocking collider was hit, since HitValue then returns
        // the same Vector2.Distance unchanged.
        return Hitdistance == Vector2.Distance(v1, v2);
    }

    /// <summary>
    /// Проверка: прошел ли пользователь достаточное растояние
    /// </summary>
    bool CheckForNewPoint()
    {
        // Also stores the travelled distance in the public Pointdistance.
        bool result = false;

        Pointdistance = Vector2.Distance(curPosition, prevPosition);
        if (Pointdistance >= step)
        {
            result = true; //достаточно растояния
            //проверяем можно ли провести отрезок
            Vector2 hitPosition;
            // When an axis is blocked, the clamped point is added here and false is returned, so
            // DrawUpdate does not also add the raw cursor. Example with step 1: last point (0,0),
            // cursor (0,1.5), y clamped to 0.8 gives a distance of 0.8 < 1, so nothing is added
            // this frame.
            if(FindCollider(out hitPosition))
            {
                //не проверяем кусок отрезка, если он слишком мал
                if (Vector2.Distance(hitPosition, prevPosition) >= step)
                {
                    AddNewPoint(hitPosition);
                }
                return false;
            }
        }

        return result;
    }

    /// <summary>
    /// Обработка рисования
    /// </summary>
    void DrawUpdate()
    {
        // The jump filter is on: if the touch leaps more than maxPositionDelta in a frame,
        // curPosition stays put and drawing waits until the touch is back near it.
        UpdateCurPosition(true);
        if (CheckForNewPoint())
        {
            AddNewPoint(curPosition);
        }
    }

    void FreezeAllObjects()
    {
        // Velocities must be captured before the bodies are made kinematic.
        FindDynamic();//find dynamic
        DynamicIsKinematic(true);//set FreezePosition
    }
    /// <summary>
    /// Можно ли начать рисовать
    /// </summary>
    bool CanDraw()
    {
        // Only the lower edge of bounds is tested here. A zero-length circle cast works as an
        // overlap test of half the width, where any collider other than Water blocks the start.
        UpdateCurPosition(false);

        if (curPosition.y > bounds.min.y)
        {
            RaycastHit2D[] circleHits = Physics2D.CircleCastAll(curPosition, width/2, Vector3.down, 0);

            foreach (var hit in circleHits)
            {
                if (hit.collider.gameObject.CompareTag("Water"))
                    continue;
                else
                    return false;
            }
            return true;
        }
        return false;
    }

    public GameObject BuildLine(SaveGameObject sgo)
    {
        // Rebuilds a saved stroke much like StartDraw followed by StopDraw, but with local
        // variables, so the state of the stroke being drawn is left alone. The underwater and
        // space adjustments are not applied.
        GameObject go = (GameObject)Instantiate(DrawLinePrefab, transform.position - new Vector3(0, 0, 1), DrawLinePrefab.transform.rotation);

        PolygonCollider2D lineCollider = go.GetComponent<PolygonCollider2D>();
        // Kept a trigger while the shape is assembled, then made solid once the collider path is
        // set.
        lineCollider.isTrigger = true;

        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        body.isKinematic = true;

        LineRenderer line = go.GetComponent<LineRenderer>();

        line.SetColors(color, color);
        line.SetWidth(width, width);

        SpriteRenderer[] pointsLine = go.GetComponentsInChildren<SpriteRenderer>();

        pointsLine[0].transform.position = new Vector3(sgo.points[0].x, sgo.points[0].y, 0);
        pointsLine[0].transform.localScale = new Vector3(width, width, 1);

        pointsLine[1].transform.position = pointsLine[0].transform.position;
        pointsLine[1].transform.localScale = new Vector3(width, width, 1);

        BezierPath bezier = new BezierPath();
        bezier.Interpolate(sgo.GetLinePoints(), bezierScale);

        List<Vector3> drawingPoints = bezier.GetDrawingPoints2();

        line.SetVertexCount(drawingPoints.Count);
        for (int i = 0; i < drawingPoints.Count; i++)
        {
            line.SetPosition(i, drawingPoints[i]);
        }

        List<Vector2> colliderPoints = new List<Vector2>();
        for (int i = 1; i < drawingPoints.Count; i++)
        {
            colliderPoints = AddColliderPoints(colliderPoints, drawingPoints[i - 1], drawingPoints[i]);
        }

        for (int i = drawingPoints.Count-1; i > 0; i--)
        {
            colliderPoints = AddColliderPoints(colliderPoints, drawingPoints[i], drawingPoints[i-1]);
        }

        lineCollider.SetPath(0, colliderPoints.ToArray());
        lineCollider.isTrigger = false;

        // A single saved point becomes a dot: the collider and line are hidden and only the start
        // marker remains.
        if (sgo.points.Count <= 1)
        {
            lineCollider.enabled = false;
            line.enabled = false;
            pointsLine[1].gameObject.SetActive(false);

            body.mass = 0.01f;
        }
        else
        {
            // Mass grows by 0.002 per raw point from 0.01 and caps at 0.2. Example: 50 points give
            // 0.11, and 95 or more give 0.2.
            float mass = 0.01f + sgo.points.Count * 0.002f;
            if (mass > 0.2f) mass = 0.2f;
            body.mass = mass;

            pointsLine[1].transform.position = drawingPoints[drawingPoints.Count - 1];
        }

        body.isKinematic = false;

        // The shape is built at the saved point coordinates, then the object's saved position and
        // rotation are applied last.
        go.transform.position = new Vector3(sgo.x, sgo.y, 0);
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, sgo.rotation));
        return go;
    }

    /// <summary>
    /// Unfreezes the captured objects and hides the magnifier camera even when no line exists;
    /// figureCount is left unchanged.
    /// </summary>
    public void DestroyLastDraw()
    {
        if (goLine)
        {
            Destroy(goLine);
        }

        lineState = LineStates.empty;
        DynamicIsKinematic(false);//SetGravity

        extCamera.SetActive(false);
    }

    void StartDraw()
    {
        FreezeAllObjects();

        // The follow camera is shown only when the UI magnifier toggle is off.
        if (!Singleton<GameUIHandle>.instance.magnifier.isOn)
        {
            extCamera.SetActive(true);
        }

        EventManager.SetEvent(eOnStartDraw, null);

        goLine = (GameObject)Instantiate(DrawLinePrefab, transform.position - new Vector3(0, 0, 1), DrawLinePrefab.transform.rotation);

        pointsLine = goLine.GetComponentsInChildren<SpriteRenderer>();
        line = goLine.GetComponent<LineRenderer>();

        // In help-editing mode the line is drawn with sorting order 11.
        if (editHelpMode)
        {
            line.sortingOrder = 11;
        }

        lineCollider = goLine.GetComponent<PolygonCollider2D>();
        // During drawing the body is kinematic and the collider a trigger, so the stroke neither
        // falls nor pushes other objects until StopDraw.
        lineCollider.isTrigger = true;
        body = goLine.GetComponent<Rigidbody2D>();

        body.isKinematic = true;

        line.SetColors(color, color);
        line.SetWidth(width, width);
        points = new List<Vector3>();
        // Every stroke starts with the press position, so prevPosition is always valid, and both
        // end markers sit there.
        points.Add(curPosition);

        pointsLine[0].transform.position = curPosition;
        pointsLine[0].transform.localScale = new Vector3(width, width, 1);

        pointsLine[1].transform.position = curPosition;
        pointsLine[1].transform.localScale = new Vector3(width, width, 1);
    }
    void StopDraw()
    {
        OnEndRenderDrawLine();

        lineCollider.isTrigger = false;

        // A stroke with one point becomes a dot. Underwater and space modes scale the prefab's
        // mass by 0.1, while other modes set it to 0.01.
        if (points.Count <= 1)
        {
            lineCollider.enabled = false;
            line.enabled = false;
            pointsLine[1].gameObject.SetActive(false);

            if (underwaterMode)
            {
                body.mass *= 0.1f;
            }
            else
            {
                if (spaceMode)
                {
                    body.mass *= 0.1f;
                }
                else
                {
                    body.mass = 0.01f;   
                }
            }
        }
        else
        {

            if (underwaterMode)
            {
                // Underwater, the mass is left as is and gravity drops 0.001 per point: 100 points
                // lower gravityScale by 0.1.
                body.gravityScale -= points.Count*0.001f;
            }
            else
            {
                float mass = 0.01f + points.Count * 0.002f;
                if (mass > 0.2f) mass = 0.2f;
                body.mass = mass;
            }
        }

        // In help-editing mode the stroke stays kinematic and the other objects stay frozen.
        if (!editHelpMode)
        {
            DynamicIsKinematic(false);
            body.isKinematic = false;
        }

        figureCount++;

        EventManager.SetEvent(eOnstopDraw, points);

        extCamera.SetActive(false);
    }

    /// <summary>
    /// When the start spot is blocked this returns toch. Update then retries CanDraw on every held
    /// frame, so dragging off an obstacle starts the stroke at the first free spot.
    /// </summary>
    LineStates OnMouseDown()
    {
        if (CanDraw())
        {
            StartDraw();
            return LineStates.draw;
        }
        else
        {
            return LineStates.toch;
        }
    }

    void UpdateCurPosition(bool checkDelta)
    {
        Vector3 pos = GetRawPosition();
        Vector3 d = pos - curPosition;
        // Accepts the new position only if both axis deltas are under maxPositionDelta, or always
        // when checkDelta is false. Example with 0.2: a move of (0.1,0.15) is taken, while (0.3,0)
        // is ignored. The magnifier camera follows only accepted positions.
        if (Mathf.Abs(d.x) < maxPositionDelta && Mathf.Abs(d.y) < maxPositionDelta || !checkDelta)
        {
            curPosition = pos;
            extCamera.transform.position = new Vector3(curPosition.x, curPosition.y, extCamera.transform.position.z);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The lockInput setter has already cleared lineState, so nothing resumes when the lock
        // lifts.
        if (lockInput)
            return;
        if (inputSystem.isDown)
        {
            lineState = OnMouseDown();
        }
        else
        {
            switch (lineState)
            {
                case LineStates.draw:
                    // DrawUpdate runs before the release check, so the final movement is still
                    // added before StopDraw builds the collider.
                    DrawUpdate();
                    if (inputSystem.isUp)
                    {
                        lineState = LineStates.empty;
                        StopDraw();
                    }
                    break;

                case LineStates.toch:
                    if (CanDraw())
                    {
                        StartDraw();
                        lineState = LineStates.draw;
                    }
                    if (inputSystem.isUp)
                    {
                        if (lineState == LineStates.draw)
                            StopDraw();
                        lineState = LineStates.empty;
                    }
                    break;
            }
        }   
    }

}
