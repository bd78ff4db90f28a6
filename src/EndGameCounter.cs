/*
 * Shows a number on its Text by scaling it from 0.1 to full size over one second, then hides the
 * text when the tween ends; the text is hidden at start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EndGameCounter : Singleton<EndGameCounter>
{
    Text text;
    RectTransform rt;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        rt = GetComponent<RectTransform>();
        text.enabled = false;
    }

    public void ShowDigit(int i)
    {
        text.text = i.ToString();
        rt.localScale = new Vector3(0.1f,0.1f,1);
        text.enabled = true;
        rt.DOScale(new Vector3(1f,1f,1),1).OnComplete(()=> {
            text.enabled = false;
        });
    }
}
