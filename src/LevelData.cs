/*
 * Holds one level's access state and star count for the basic or underwater world. Every change is
 * written straight to PlayerPrefs, under the world's tag plus the level number, for example
 * "LevelStars3" or "uwLevelStars3". Load must run first because it sets the world the setters use
 * to choose a key.
 */
using UnityEngine;

public class LevelData {

    string LevelAccessTag = "LevelAccess";
    string LevelStarsTag = "LevelStars";

    string uwLevelAccessTag = "uwLevelAccess";
    string uwLevelStarsTag = "uwLevelStars";

    public int number;
    public LevelsWorlds world;
    LevelAccessType _access;
    public LevelAccessType access
    {
        get
        {
            return _access;
        }
        // For a world other than basic or underwater nothing is stored, although PlayerPrefs.Save
        // still runs.
        set
        {
            _access = value;
            if (world == LevelsWorlds.basic)
            {
                PlayerPrefs.SetInt(LevelAccessTag + number.ToString(), (int)value);
            }
            if (world == LevelsWorlds.underwater)
            {
                PlayerPrefs.SetInt(uwLevelAccessTag + number.ToString(), (int)value);
            }
            PlayerPrefs.Save();
        }
    }

    int _stars;
    public int stars
    {
        get
        {
            return _stars;
        }
        set
        {
            _stars = value;
            if (world == LevelsWorlds.basic)
            {
                PlayerPrefs.SetInt(LevelStarsTag + number.ToString(), _stars);
            }
            if (world == LevelsWorlds.underwater)
            {
                PlayerPrefs.SetInt(uwLevelStarsTag + number.ToString(), _stars);
            }
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Load writes the backing fields directly, so loading does not write values back; a missing
    /// key reads as 0.
    /// </summary>
    public void Load(LevelsWorlds world)
    {
        this.world = world;
        
        if (world == LevelsWorlds.basic)
        {
            _access = (LevelAccessType)PlayerPrefs.GetInt(LevelAccessTag + number.ToString(), 0);
            // Level 1 is forced open through the property setter, so this one case is saved to
            // PlayerPrefs during loading.
            if (number == 1 && access == LevelAccessType.close)
            {
                access = LevelAccessType.open;
            } 
            _stars = PlayerPrefs.GetInt(LevelStarsTag + number.ToString(), 0);
        }
        if (world == LevelsWorlds.underwater)
        {
            _access = (LevelAccessType)PlayerPrefs.GetInt(uwLevelAccessTag + number.ToString(), 0);
            if (number == 1 && access == LevelAccessType.close)
            {
                access = LevelAccessType.open;
            }
            _stars = PlayerPrefs.GetInt(uwLevelStarsTag + number.ToString(), 0);
        }        
    }
}
