/*
 * Runs the level editor. Each frame it reads the pointer from InputSystem, and on a press it
 * raycasts for an object tagged LevelShape or NotChangeable. It selects that object by tinting its
 * sprite, then drags it by the pointer's frame-to-frame movement until release. Holding an edit
 * button starts a coroutine that scales or rotates the selected object every 0.1 seconds until the
 * button is let go. Selection, dragging, editing and deletion all share the static selectedObject,
 * and EditorButtons are enabled only while a LevelShape is selected.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EditorController : Singleton<EditorController>
{
    /// <summary>
    /// When no toggle is assigned, height scaling counts as switched on, and width scaling below
    /// works the same way.
    /// </summary>
    bool isHighScale
    {
        get
        {
            if (toggleHigh == null)
            {
                return true;
            }
            return toggleHigh.isOn;
        }
    }

    bool isWidthScale
    {
        get
        {
            if (toggleWidth == null)
            {
                return true;
            }
            return toggleWidth.isOn;
        }
    }

    public float angleStep = 1;
    public float scaleStep = 0.1f;


    /// <summary>
    /// This is static, so every instance of this class sees the same selection; null means nothing
    /// is selected.
    /// </summary>
    public static GameObject selectedObject;
    /// <summary>
    /// Holds the selected object's sprite color from before tinting; there is one slot, so only one
    /// object can be tinted at a time.
    /// </summary>
    private Color objectNormalColor;
    public Color objectSelectColor;

    private InputSystem input;
    private bool inTouch;
    private bool isEdit;

    public Toggle toggleHigh;
    public Toggle toggleWidth;

    bool notChangeable = true;

    private Vector3 lastTouchPosition;
    void Awake()
    {
        input = GetComponent<InputSystem>();
    }

    #region editor
    enum EditParametersType
    {
        incScale,
        decScale,
        rotate,
    }
    /// <summary>
    /// Example: with localScale (1, 1, 1), scaleStep 0.1 and both toggles on, an increase gives
    /// (1.1, 1.1, 1); with both toggles off the scale stays the same. Nothing bounds the result, so
    /// repeated decreases pass zero into negative scale.
    /// </summary>
    void ChangeScaleStep(bool isInc)
    {
        Vector3 scale = selectedObject.transform.localScale;
        if (isHighScale)
        {
            scale.y += isInc ? scaleStep : -scaleStep;
        }
        if (isWidthScale)
        {
            scale.x += isInc ? scaleStep : -scaleStep;
        }
        selectedObject.transform.localScale = scale;
    }
    void ChangeAngleStep()
    {
        // Each step turns the object angleStep degrees about z; with angleStep 1 and one step
        // every 0.1 s, holding the button turns it about 10 degrees per second.
        selectedObject.transform.Rotate(new Vector3(0, 0, angleStep));
    }



    void StepParameter(EditParametersType type)
    {
        if (selectedObject != null)
        {
            switch (type)
            {
                case EditParametersType.incScale:
                    ChangeScaleStep(true);
                    break;
                case EditParametersType.decScale:
                    ChangeScaleStep(false);
                    break;
                case EditParametersType.rotate:
                    ChangeAngleStep();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The wait comes before the step, so even a tap released within 0.1 s gives one step: the loop
    /// wakes, steps, then finds isEdit false and ends.
    /// </summary>
    IEnumerator coChangeEditValue(int type)
    {
        isEdit = true;
        while (isEdit)
        {
            yield return new WaitForSeconds(0.1f);
            StepParameter((EditParametersType)type);
        }
    }
    public void OnEditButtonDown(int type)
    {
        // Stopping first keeps a single repeat loop when another edit button is pressed, but it
        // stops every coroutine running on this component.
        StopAllCoroutines();
        StartCoroutine(coChangeEditValue(type));
    }
    public void OnEditButtonUp()
    {
        isEdit = false;
    }
    public void OnDeleteObject()
    {
        if (selectedObject != null)
        {
            Destroy(selectedObject);
        }
    }
    #endregion



    /// <summary>
    /// Objects without a SpriteRenderer are ignored, and the current selection stays as it is.
    /// </summary>
    public void SelectObject(GameObject go)
    {
        SpriteRenderer render = go.GetComponent<SpriteRenderer>();
        if (render != null)
        {
            // Deselecting first restores the old object's color before objectNormalColor is
            // overwritten with the new object's color; in the reverse order the old color would be
            // lost.
            DeselectObject();

            objectNormalColor = render.color;
            render.color = objectSelectColor;

            selectedObject = go;
            notChangeable = !go.CompareTag("LevelShape");

            if (notChangeable)
            {
                EditorButtons.instance.EnableButtons(false);
            }
            else
            {
                EditorButtons.instance.EnableButtons(true);
            }
        }


    }

    public void DeselectObject()
    {
        if (selectedObject != null)
        {
            selectedObject.GetComponent<SpriteRenderer>().color = objectNormalColor;
            selectedObject = null;

            EditorButtons.instance.EnableButtons(false);
        }
    }

    GameObject FindTouchObject()
    {
        // Hits are checked in the order RaycastAll returns them, and the first object with either
        // tag wins; a press on untagged objects or empty space returns null and keeps the current
        // selection.
        RaycastHit2D[] hits = Physics2D.RaycastAll(GetTouchPosition(), Vector3.down, 10);

        foreach (var hit in hits)
        {
            GameObject go = hit.collider.gameObject;
            if (go != null && go.CompareTag("LevelShape"))
            {
                notChangeable = false;
                return go;
            }
            else if (go != null && go.CompareTag("NotChangeable"))
            {
                notChangeable = true;
                return go;
            }
        }


        return null;
    }

    Vector2 GetTouchPosition()
    {
        // The camera position is subtracted here, but MoveSelectedObject only uses differences
        // between calls, so the offset cancels out while the camera stays still.
        return Camera.main.ScreenToWorldPoint(input.touchPosition) - Camera.main.transform.position;
    }

    void MoveSelectedObject(Vector3 pos)
    {
        if (selectedObject != null)
        {
            // Example: a last position of (1, 2) and a current one of (1.5, 2) move the object 0.5
            // to the right; its own z is kept.
            Vector3 dif = pos - lastTouchPosition;

            Vector3 newPos = selectedObject.transform.position + dif;
            newPos.z = selectedObject.transform.position.z;
            selectedObject.transform.position = newPos;
            lastTouchPosition = pos;
        }
    }

    void Update()
    {
        Vector3 curPos = GetTouchPosition();

        // Reading isDown clears InputSystem's flag, so a press is seen here once only.
        if (input.isDown)
        {
            GameObject go = FindTouchObject();
            if (go != null)
            {
                inTouch = true;
                lastTouchPosition = curPos;

                SelectObject(go);
            }
        }
        else if (inTouch)
        {
            // On the release frame the object still moves once more before dragging ends.
            if (input.isUp)
            {
                inTouch = false;
            }

            MoveSelectedObject(curPos);
        }


    }
}
