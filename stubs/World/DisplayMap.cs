// Stands in for the game's world display (the map and its objects): it keeps the values the UI sets.
public class DisplayMap
{
    /// <summary>
    /// The main player's display object.
    /// </summary>
    public static DisplayObjectPlayer mTarget = new DisplayObjectPlayer();

    // Auto-run state the boss page cancels before it walks: task auto-run, cross-map walk, auto-fight.
    public static bool mIsDoTask;
    public static bool mIsDoingTask;
    public static bool mIsCrossAuto;
    public static int mAutoFightState;
    /// <summary>The second route of a walk (map_x_y_?_target), kept for the map change.</summary>
    public static string mContinuFindRoud;
    // The last walk asked for: map, cell and target name; mWalk 1 walks (no flying).
    public static string mLastFindMap;
    public static int mLastFindMapX;
    public static int mLastFindMapY;
    public static string mLastFindTargetName;
    public static int mWalk;

    /// <summary>Walks the player to a cell of a map (across maps); the stand-in prints the walk.</summary>
    public static void CrossAutoFindRoad(string map, int x, int y, string target, int type, bool isAuto, bool isFight)
    {
        System.Console.WriteLine("world: walk to " + map + " " + x + "," + y + (string.IsNullOrEmpty(target) ? "" : " " + target));
    }
}
