/// <summary>
/// Enums for a level's access state and for ad placement points.
/// </summary>
public enum LevelAccessType
{
    close,     // no access
    open,   // to start
    done    // done recently
}

public enum adsPoint
{
    endLevel,
    restart,
    help
}

public enum LevelsWorlds
{
    basic = 0,
    ground = 0, // the same first world as basic
    underwater = 1
}
