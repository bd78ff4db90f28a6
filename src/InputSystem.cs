/*
 * Merges mouse and touch into one pointer with a position and one-shot press and release flags.
 * The mouse takes priority: while the left button is held, the touch logic is skipped. Otherwise
 * the first touch switches to touch mode, the code follows that finger by its id, and it reports a
 * release when that finger disappears or all touches end. Nothing updates while DrawLineManager
 * has locked input.
 */
using UnityEngine;

public class InputSystem : MonoBehaviour {

    private bool _isUp;
    private bool _isDown;

    /// <summary>
    /// Reading clears the flag, so a release reaches the first reader only; later reads return
    /// false until the next release.
    /// </summary>
    public bool isUp
    {
        get
        {
            bool val = _isUp;
            _isUp = false;
            return val;
        }
        private set
        {
            _isUp = value;
        }
    }
    /// <summary>
    /// A press is reported once in the same way: reading consumes it.
    /// </summary>
    public bool isDown
    {
        get
        {
            bool val = _isDown;
            _isDown = false;
            return val;
        }
        private set
        {
            _isDown = value;
        }
    }

    //запись нажатия/отпускания (для Input)
    private bool inputLast;
    private bool inputCur;
    //для тачей
    private bool touchMode;
    private int touchID;
    private bool isTouch;

    public Vector2 touchPosition { get; private set; }

    void Update()
    {
        if (DrawLineManager.instance != null && DrawLineManager.instance.lockInput) return;
        // A mouse press counts only while no touches are present, which leaves touch presses to
        // the touch branch.
        if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
        {
            _isDown = true;
            _isUp = false;
            isTouch = true;
        }
        if (isTouch)
        {
            if (Input.GetMouseButtonUp(0))
            {
                _isUp = true;
                _isDown = false;
                isTouch = false;
            }
            touchPosition = Input.mousePosition;
        }

        if (isTouch) return;
        //Приоритет на тачі
        if (!touchMode)
        {
            if (Input.touchCount > 0 || isTouch)
            {
                // The first touch's fingerId is latched; other fingers never move the pointer.
                touchID = Input.touches[0].fingerId;
                touchPosition = Input.touches[0].position;
                touchMode = true;
                _isDown = true;
                _isUp = false;
            }
        }
        else
        {
            if (Input.touchCount > 0)// если тач-режим
            {
                if (touchID != -1)
                {
                    // If the tracked finger is gone while other touches remain, a release is
                    // signalled once and touchID becomes -1, so the remaining touches are not
                    // followed.
                    foreach (var touch in Input.touches)
                    {
                        if (touch.fingerId == touchID)
                        {
                            touchPosition = touch.position;
                            return;
                        }
                    }
                    //touch lost;
                    touchID = -1;
                    _isDown = false;
                    _isUp = true;
                }
            }
            else//выход из тач режима
            {
                // Leaving touch mode signals a release only if one was not already signalled when
                // the finger was lost.
                touchMode = false;
                if (touchID != -1)
                {
                    _isUp = true;
                    _isDown = false;
                }
            }
        }
    }
}
