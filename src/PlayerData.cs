/*
 * The player's progress and settings, kept in PlayerPrefs. levelsData and underwaterLevelsData are
 * indexed by level number from 1 and stay null until LoadData.
 */
using UnityEngine;

public static class PlayerData {

    /// <summary>
    /// Both arrays have lastLevel + 1 slots with slot 0 left null, so code that walks them must
    /// skip nulls, as StarsCount does.
    /// </summary>
    public static LevelData[] levelsData;
    public static LevelData[] underwaterLevelsData;

    public static int goldStars
    {
        get
        {
            return PlayerPrefs.GetInt("goldStars", 0);
        }
        set
        {
            PlayerPrefs.SetInt("goldStars", value);
            // Each write is flushed to storage at once rather than waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }
    }

    public static bool isAds { get { return GetBool("isAds", true); } set { SetBool("isAds", value); } }
    public static bool isHaveBilling { get { return GetBool("isHaveBilling", false); } set { SetBool("isHaveBilling", value); } }
    public static bool isMusik { get { return GetBool("isMusik", true); } set { SetBool("isMusik", value); } }
    public static bool isSound { get { return GetBool("isSound", true); } set { SetBool("isSound", value); } }
    public static bool isRated { get { return GetBool("isRated", false); } set { SetBool("isRated", value); } }
    public static bool isMagnifier { get { return GetBool("isMagnifier", false); } set { SetBool("isMagnifier", value); } }

    static bool GetBool(string tag, bool defaultValue)
    {
        // The flag is stored as an int, 1 for true and 0 for false, and any nonzero value reads as
        // true. A key never written gives defaultValue, so isAds, isMusik and isSound start on and
        // the rest start off.
        return PlayerPrefs.GetInt(tag, defaultValue ? 1 : 0) != 0;
    }

    static void SetBool(string tag, bool value)
    {
        PlayerPrefs.SetInt(tag, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void LoadData()
    {
        // GameController's last level numbers must already hold their final values, because they
        // fix the array sizes. Each call replaces both arrays with fresh LevelData filled by
        // LevelData.Load.
        levelsData = LoadWorld(GameController.lastLevelGroundWorld, LevelsWorlds.ground);
        underwaterLevelsData = LoadWorld(GameController.lastLevelUnderWater, LevelsWorlds.underwater);
    }

    static LevelData[] LoadWorld(int lastLevel, LevelsWorlds world)
    {
        // With lastLevel 3 the array has 4 slots: slot 0 stays null and slots 1 to 3 hold levels 1
        // to 3. A lastLevel of 0 gives a single null slot.
        LevelData[] data = new LevelData[lastLevel + 1];
        for (int i = 1; i <= lastLevel; i++)
        {
            data[i] = new LevelData();
            data[i].number = i;
            data[i].Load(world);
        }
        return data;
    }

    /// <summary>
    /// Sums the stars of one world's array. It gives 0 for a null array, as before LoadData, and
    /// passes over the empty slot 0.
    /// </summary>
    public static int StarsCount(LevelData[] data)
    {
        int count = 0;
        if (data != null)
        {
            foreach (LevelData level in data)
            {
                if (level != null) count += level.stars;
            }
        }
        return count;
    }
}
