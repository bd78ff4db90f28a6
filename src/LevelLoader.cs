using UnityEngine;

public class LevelLoader : Singleton<LevelLoader>
{
    /// <param name="levelNumber"> The Number of Level. </param>
    /// <param param name="world"> The world of Level(basic / underwater). </param>
    public static void LoadLevel(int levelNumber, LevelsWorlds world)
    {
        if (world == LevelsWorlds.underwater)
        {
            levelNumber += 1000;
        }

        GameLevel gameLevel = Resources.Load("Level" + levelNumber) as GameLevel;

        foreach (var item in gameLevel.levelShapes)
        {
            item.Clone();
        }
    }

    public static void LoadLevel(string levelname)
    {
        GameLevel gameLevel = Resources.Load(levelname) as GameLevel;

        foreach (var item in gameLevel.levelShapes)
        {
            item.Clone();
        }
    }
}
