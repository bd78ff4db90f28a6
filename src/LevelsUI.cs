/*
 * A level-select button. It shows its number and, from the saved PlayerData for its world, shows a
 * lock, a done mark with a star count, or neither, and sets whether it can be pressed. It redraws
 * when eOnUpdateLevelIco is raised with its own level number. When pressed, it stores the chosen
 * level and world in GameController and loads that world's scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsUI : MonoBehaviour
{
    public static string eOnClickLockedLevel = "eOnClickLockedLevel";
    public static string eOnUpdateLevelIco = "eOnUpdateLevelIco";    
    public LevelsWorlds world;

    public int levelNumber = 1;
    public GameObject lockIco;
    public GameObject doneIco;
    public GameObject stars;

    /// <summary>
    /// This only turns the star badge on: nothing here hides it, and it stays off for zero stars.
    /// </summary>
    void ShowStars()
    {
        if (world == LevelsWorlds.basic)
        {
            if (stars!=null && PlayerData.levelsData[levelNumber].stars > 0)
            {
                stars.SetActive(true);
                stars.GetComponentInChildren<Text>().text = PlayerData.levelsData[levelNumber].stars.ToString();
            }
        } 
        else
        {
            
                if (stars != null && PlayerData.underwaterLevelsData[levelNumber].stars > 0)
                {
                    stars.SetActive(true);
                    stars.GetComponentInChildren<Text>().text = PlayerData.underwaterLevelsData[levelNumber].stars.ToString();
                }
            
        }
        
    }



    /// <summary>
    /// Level data is indexed by levelNumber, so each world's list must reach that index.
    /// </summary>
    void UpdateView()
    {
        Selectable but = GetComponent<Selectable>();
        GetComponentInChildren<Text>().text = levelNumber.ToString();

        LevelAccessType access = LevelAccessType.close;

        if(world == LevelsWorlds.basic)
        {
            // PlayerData is loaded on first use if it has not been loaded yet.
            if (PlayerData.levelsData == null)
            {
                PlayerData.LoadData();
            }
            access = PlayerData.levelsData[levelNumber].access;
        }
        
        if (world == LevelsWorlds.underwater)
        {
            if (PlayerData.underwaterLevelsData == null)
            {
                PlayerData.LoadData();
            }
            access = PlayerData.underwaterLevelsData[levelNumber].access;
        }

            // close shows the lock and blocks the button, done shows the mark and stars, and open
            // shows neither icon. Because access starts as close, a world other than basic or
            // underwater ends up locked.
            switch (access)
        {
            case LevelAccessType.open:
                lockIco.SetActive(false);
                doneIco.SetActive(false);
                but.interactable = true;
                break;
            case LevelAccessType.close:
                lockIco.SetActive(true);
                doneIco.SetActive(false);
                but.interactable = false;
                break;
            case LevelAccessType.done:
                lockIco.SetActive(false);
                doneIco.SetActive(true);
                ShowStars();
                but.interactable = true;
                break;
        }
    }

    void OnUpdate(object arg)
    {
        // The event argument must be a boxed int; icons with a different number ignore the update.
        if ((int)arg == levelNumber)
        {
            UpdateView();
        }        
    }

    void Start()
    {
        UpdateView();
        // The subscription is removed in OnDestroy, so the handler ends with the button.
        EventManager.Subscribe(eOnUpdateLevelIco, OnUpdate);
    }

    public void OnLevel()
    {
        Debug.Log("OnLevel");

        if (world == LevelsWorlds.basic)
        {
            // Closed levels do nothing here, and UpdateView has already made them
            // non-interactable.
            if (PlayerData.levelsData[levelNumber].access != LevelAccessType.close)
            {
                GameController.curLevel = levelNumber;
                GameController.isTestMode = false;
                // LoadScene completes after this frame, so setting curWorld after the call still
                // takes effect before the new scene runs.
                UnityEngine.SceneManagement.SceneManager.LoadScene("GameLevelScene");
                GameController.curWorld = world;

                SoundManager.PlaySound(SoundManager.buttonClick);
            }
        }
        else
        {
            if (PlayerData.underwaterLevelsData[levelNumber].access != LevelAccessType.close)
            {
                GameController.curLevel = levelNumber;
                GameController.isTestMode = false;
                GameController.curWorld = world;
                UnityEngine.SceneManagement.SceneManager.LoadScene("UnderwaterScene");

                SoundManager.PlaySound(SoundManager.buttonClick);
            }
        }

        
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(eOnUpdateLevelIco, OnUpdate);
    }
}
