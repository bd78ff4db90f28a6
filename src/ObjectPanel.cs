/*
 * Slides this UI panel between closePositionPoint and openPositionPoint on the anchored x axis
 * over 0.5 seconds and keeps its y; calling ChangePosition with no argument toggles between the
 * two.
 */
using UnityEngine;
using DG.Tweening;

public class ObjectPanel : Singleton<ObjectPanel> {

    RectTransform rectTransform;

    public float openPositionPoint;
    public float closePositionPoint;
    bool isOpen;

    void Start()
    {
        rectTransform = this.GetComponent<RectTransform>();
    }
    public void ChangePosition()
    {
        ChangePosition(!isOpen);
    }

    public void ChangePosition(bool toOpen)
    {
        Vector2 newPos = rectTransform.anchoredPosition;
        if (toOpen)
        {
            newPos.x = openPositionPoint;
            rectTransform.DOAnchorPos(newPos, 0.5f);
        }
        else
        {
            newPos.x = closePositionPoint;
            rectTransform.DOAnchorPos(newPos, 0.5f);
        }

        // The flag flips when the tween starts, so a second call in mid-slide heads back the other
        // way.
        isOpen = toOpen;
    }
}
