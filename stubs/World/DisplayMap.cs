// Stands in for the game's world display (the map and its objects): it keeps the values the UI sets.
public class DisplayMap
{
    /// <summary>
    /// The main player's display object.
    /// </summary>
    public static DisplayObjectPlayer mTarget = new DisplayObjectPlayer();
}
