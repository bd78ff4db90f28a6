/*
 * Win panel that, each time it is enabled, fades its background in to 0.95 alpha, shows the
 * current level number and lets the play button be pressed only when
 * GameController.haveRecordedVideo is set. ShowStars then reveals the GameStar children one at a
 * time, each with a sound, stepEnableStar seconds apart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WinDialog : Singleton<WinDialog> {
    Image background;
    
    public Text levelNumber;

    public GameObject starsContainer;
    
    public Button playButton;

    public float stepEnableStar = 1.0f;

    // Use this for initialization
    void Start () {
        background = GetComponent<Image>();
        if (background)
            background.DOFade(0.95f, 0.3f);

        if (levelNumber)
            levelNumber.text = GameController.curLevel.ToString();
    }

    void OnEnable()
    {
        if (background)
            background.DOFade(0.95f, 0.3f);

        if (levelNumber)
            levelNumber.text = GameController.curLevel.ToString();

        if (playButton != null)
        playButton.interactable = GameController.haveRecordedVideo;
    }

    IEnumerator coShowStars(int count)
    {
        var stars = starsContainer.transform.GetComponentsInChildren<GameStar>();

        var i = 0;

        // count must not exceed the number of GameStar children found, or the indexing fails.
        while(i < count)
        {
            SoundManager.PlaySound(SoundManager.newStar);

            stars[i].EnableStar();

            yield return new WaitForSeconds(stepEnableStar);

            ++i;
        }
    }

    public void ShowStars(int count)
    {
        StartCoroutine(coShowStars(count));
    }
}
