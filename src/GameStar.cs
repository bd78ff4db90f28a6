/*
 * Reveals a star image by fading it to full opacity and scaling it up with an overshoot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameStar : MonoBehaviour {

    public Image image;

    public void EnableStar()
    {
        image.DOFade(1, 0.2f);

        var rt = image.GetComponent<RectTransform>();

        rt.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }
}
