// Stands in for the game's world display (the map and its objects): it keeps the values the UI sets.
public class DisplayMap
{
    /// <summary>
    /// The main player's display object.
    /// </summary>
    public static DisplayObjectPlayer mTarget = new DisplayObjectPlayer();

    /// <summary>
    /// The war or map state of the current map (200 and 201 open two of the timed activities).
    /// </summary>
    public static int HCorZYZ;

    /// <summary>
    /// True while the player collects.
    /// </summary>
    public static bool mIsCollecting;
}
