/*
 * Plays one big digit sprite at a time. The sprite grows from 0.01 to 5 over 1 s and fades out in
 * 0.2 s, then eOnEndShow is raised with the digit.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Show big digit
/// </summary>
public class EndCounter : Singleton<EndCounter>
{
    public static string eOnEndShow = "OnEndShow";
    public Sprite[] sprites;
    public GameObject go;
    SpriteRenderer sr;

    private bool inShow = false;

    // Use this for initialization
    void Start()
    {
        sr = go.GetComponent<SpriteRenderer>();
    }

    public void ShowDigit(int digit)
    {
        // Calls made during a running show are dropped, not queued. digit must be 1 or more, since
        // 1 maps to sprites[0].
        if (!inShow && (digit - 1) < sprites.Length)
        {
            inShow = true;
            sr.sprite = sprites[digit-1];
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
            go.transform.localScale = new Vector3(0.01f, 0.01f, 1);

            Sequence s = DOTween.Sequence();
            s.Append(go.transform.DOScale(new Vector3(5, 5, 1), 1));
            s.Append(sr.DOFade(0, 0.2f).OnComplete(()=>
            {                                
                inShow = false;
                EventManager.SetEvent(eOnEndShow, digit);
            }));            
        }
    }
}
