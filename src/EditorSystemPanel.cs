/*
 * Slides this UI panel between two anchored x positions with a half-second tween. Its save button
 * asks Screenshoot for a capture, draws a red row into the texture and shows the result on a
 * SpriteRenderer.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EditorSystemPanel : MonoBehaviour {

    RectTransform rectTransform;

    public float openPositionPoint;
    public float closePositionPoint;
    bool isOpen;


    
    public SpriteRenderer sr;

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

        // isOpen changes at once rather than when the tween ends, so a toggle in mid-slide heads
        // back toward the other point.
        isOpen = toOpen;
    }

    IEnumerator coSave()
    {
        Screenshoot.instance.grab = true;

        // The texture is read one frame after the grab is requested.
        yield return 0;
        Texture2D tex= Screenshoot.instance.tex;
        for (var x = 0; x < tex.width; x++)
        {
            tex.SetPixel(x, 200, Color.red);
        }
        tex.Apply();
        // The sprite rectangle is the full screen size, so Sprite.Create needs tex to be at least
        // Screen.width by Screen.height.
        sr.sprite = Sprite.Create(tex, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0.5f, 0.5f));
    }

    public void OnButtonSave()
    {
        StartCoroutine(coSave());
    }
    public void OnButtonLoad()
    {
        
    }
    public void OnButtonReset()
    {
        
    }
    public void OnButtonExit()
    {
        
    }
}
