/*
 * Drives a horizontally paged level-select ScrollRect in which each child of menuContainer is one
 * page at an evenly spaced normalized position. Start counts the pages, then eases to the page
 * that holds the first open level of the current world. Drags, arrow buttons and SetPosition all
 * end in GotoFixPosition, which updates the arrows and dots and eases to the page. A new drag or
 * button press first stops any ease that is running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollRect))]
public class ScrollMenu : Singleton<ScrollMenu>
{
    private ScrollRect scroll;
    public Button buttonLeft, buttonRight;
    public GameObject menuContainer;
    public float menuStep;
    public int curMenu;
    public int countMenu = 5;
    public float pos = 0;
    public MenuPoints mpoints;
    /// <summary>
    /// Levels shown on one page, used to map a level index to its page.
    /// </summary>
    private int levelsPerSheet = 12;

    void Start()
    {
        scroll = GetComponent<ScrollRect>();
        countMenu = menuContainer.transform.childCount;
        // Example: 5 pages give menuStep 0.25, so page k sits at normalized position k × 0.25.
        menuStep = 1f / (countMenu - 1);
        scroll.horizontalNormalizedPosition = 0f;
        UpdateButtons(0);
        ShowLastOpenedLevel();
    }
    /// <summary>
    /// Смотрим на какой плоскости показывать последний уровень
    /// </summary>
    private int GetLastLevel()
    {
        if (GameController.curWorld == LevelsWorlds.ground)
        {


            // The search starts at index 1 and returns the first open level. When nothing is open,
            // or the world is neither of these two, it falls through to 1.
            for (var i = 1; i < PlayerData.levelsData.Length; i++)
            {

                if (PlayerData.levelsData[i].access == LevelAccessType.open)
                {

                    return i;
                }
            }

        }
        if (GameController.curWorld == LevelsWorlds.underwater)
        {
            for (var i = 1; i < PlayerData.underwaterLevelsData.Length; i++)
            {

                if (PlayerData.underwaterLevelsData[i].access == LevelAccessType.open)
                {

                    return i;
                }
            }
        }



        return 1;
    }
    /// <summary>
    /// Смотрим на какой плоскость последний уровень
    /// </summary>
    /// <param name="level">Выбор уровня</param>
    /// <returns>Возвращаем число плоскосстей</returns>
    private int GetSheetByLastLevel(int level)
    {
        
        // Integer division of the 0-based index: levels 1–12 map to page 0, level 13 to page 1 and level 25 to page 2.
        int sheets = (level - 1) / levelsPerSheet;
        return sheets;
    }
    /// <summary>
    /// Показывает последний открытый уровен
    /// </summary>
    private void ShowLastOpenedLevel()
    {
        var lastLevel = GetLastLevel();
        int step = GetSheetByLastLevel(lastLevel);
        StartCoroutine(GotoFixPosition(step));
    }

    int GetStepByPos()
    {
        // Truncates to a page, then moves up past the halfway mark, clamped to the last page.
        // Example with menuStep 0.25: 0.6 stays on page 2 because 0.6 < 0.625, while 0.65 moves to
        // page 3.
        int tmpStep = (int)(scroll.horizontalNormalizedPosition / menuStep);
        float nearStep = tmpStep * menuStep;
        if (scroll.horizontalNormalizedPosition > (nearStep + menuStep / 2f))
        {
            if (tmpStep < (countMenu - 1))
            {
                tmpStep++;
            }
        }
        else if (scroll.horizontalNormalizedPosition < (nearStep - menuStep / 2f))
        {
            if (tmpStep > 0) tmpStep--;
        }

        return tmpStep;
    }

    private void UpdateButtons(int step)
    {
        // The left arrow is disabled on the first page, the right arrow on the last, and both are
        // enabled in between.
        if (step == 0)
        {
            buttonLeft.interactable = false;
            buttonRight.interactable = true;
        }
        else if (step == (countMenu - 1))
        {
            buttonLeft.interactable = true;
            buttonRight.interactable = false;
        }
        else
        {
            buttonLeft.interactable = true;
            buttonRight.interactable = true;
        }
        if (mpoints != null) mpoints.UpdateView(step);
    }

    private IEnumerator GotoFixPosition(int step)
    {
        float fixPosition = step * menuStep;
        // The arrows and dots switch at the start of the ease, not when it ends.
        UpdateButtons(step);
        float dt = 0;
        while (dt < 1f)
        {

            // dt is elapsed seconds used as the lerp factor, so each frame closes a growing share
            // of the remaining gap and the ease lasts about one second.
            scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, fixPosition, dt);
            dt += Time.deltaTime;
            yield return 0;
        }
        // The loop exits with dt just past 1 without applying it, so the exact page position is
        // set here.
        scroll.horizontalNormalizedPosition = fixPosition;
    }

    public void SetPosition(int step)
    {
        StopAllCoroutines();
        StartCoroutine(GotoFixPosition(step));
    }

    public void OnDrag(bool isDrag)
    {
        if (isDrag)
        {
            // Stopping the ease during a drag keeps it from fighting the finger, and on release
            // the scroll snaps to the nearest page.
            StopAllCoroutines();
        }
        else
        {
            StartCoroutine(GotoFixPosition(GetStepByPos()));
        }
    }

    public void OnButtonLeft()
    {
        // The current page is read from the live position, so a press during an ease counts from
        // where the scroll is now.
        int step = GetStepByPos();
        if (step > 0)
        {
            step--;
            StopAllCoroutines();
            StartCoroutine(GotoFixPosition(step));
            SoundManager.PlaySound(SoundManager.buttonClick);
        }
    }

    public void OnButtonRight()
    {
        int step = GetStepByPos();
        if (step < (countMenu - 1))
        {
            step++;
            StopAllCoroutines();
            StartCoroutine(GotoFixPosition(step));
            SoundManager.PlaySound(SoundManager.buttonClick);
		 }

    }

    void Update()
    {
    }
}
