/*
 * Shows the level's star count, which Start resets to five. Each finished drawn line after the
 * first costs one star, stopping at zero, and the count lives in the shared
 * GameController.countStars.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSceneStars : MonoBehaviour
{
    Text text;

    bool isFirstFigure;

    void OnNewLine(object arg)
    {
        // The first line is free, so five lines leave 1 star and six leave 0.
        if (isFirstFigure)
            isFirstFigure = false;
        else
            if (GameController.countStars > 0)
            GameController.countStars--;

        ShowStars();
    }

    void OnGameRestore(object arg)
    {
        ShowStars();
    }

    void ShowStars()
    {
        text.text = GameController.countStars.ToString();
    }

    void Start ()
    {        
        text = GetComponentInChildren<Text>();
        EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnNewLine);
        EventManager.Subscribe(GameSceneManager.eOnGameRestore, OnGameRestore);

        GameController.countStars = 5;
        isFirstFigure = true;

        ShowStars();
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnNewLine);
        EventManager.Unsubscribe(GameSceneManager.eOnGameRestore, OnGameRestore);
    }
}
