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
