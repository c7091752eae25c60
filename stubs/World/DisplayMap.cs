// Stands in for the game's world display (the map and its objects): it keeps the values the UI sets.
public class DisplayMap
{
    /// <summary>
    /// The id of the server (zone) the player is in.
    /// </summary>
    public static int mServerId;

    /// <summary>
    /// The main player's display object.
    /// </summary>
    public static DisplayObjectPlayer mTarget = new DisplayObjectPlayer();

    public static bool mIsAutoLogin = true;

    // Camera sizes: the UI camera's and the map camera's orthographic size, as the settings set them.
    public static float UICameraSize = 1.1f;
    public static float ChangeCameraParam = 1.1f;
    public static float GameCameraSize = 0.45f;

    // What the map draws: item glow per quality, how many other players, names and levels, wings,
    // and whether NPCs and players take their last (single) model.
    public static bool mBlueEffectFlag = true;
    public static bool mPurpleEffectFlag = true;
    public static bool mGoldenEffectFlag = true;
    public static bool mOrangeEffectFlag = true;
    public static bool mRedEffectFlag = true;
    public static int mShowPlayerNum = 50;
    public static bool mLevelFlag;
    public static bool mHideWing;
    public static bool mUseNPCLast;
    public static bool mUsePlayerLast;

    /// <summary>
    /// The layer of the map that holds the players and NPCs.
    /// </summary>
    public static DisplayMapLayer mLayerMid = new DisplayMapLayer();

    /// <summary>
    /// True when the object is not on the map or more than 5 cells from the player on either axis.
    /// </summary>
    public static bool IsTooFar(uint id)
    {
        DisplayObject o = mLayerMid.find_object(id);
        return o == null || System.Math.Abs(mTarget.mLogicPositionX - o.mLogicPositionX) > 5 || System.Math.Abs(mTarget.mLogicPositionY - o.mLogicPositionY) > 5;
    }

    static tk2dSpriteCollectionData gameItem;

    /// <summary>
    /// The map's item sprite collection (art: none).
    /// </summary>
    public static tk2dSpriteCollectionData GameItem
    {
        get
        {
            if (gameItem == null) gameItem = new UnityEngine.GameObject("GameItem").AddComponent<tk2dSpriteCollectionData>();
            return gameItem;
        }
    }

    public static void RefreshGhostNameLevel()
    {
        System.Console.WriteLine("world: names and levels " + (mLevelFlag ? "shown" : "hidden"));
    }

    public static void RefreshGhostCloth(int kind, int part)
    {
        System.Console.WriteLine("world: redraw part " + part + " of kind " + kind + " (wings hidden " + mHideWing + ", single npc model " + mUseNPCLast + ", single player model " + mUsePlayerLast + ")");
    }

    /// <summary>
    /// The war or map state of the current map (200 and 201 open two of the timed activities).
    /// </summary>
    public static int HCorZYZ;

    /// <summary>
    /// True while the player collects.
    /// </summary>
    public static bool mIsCollecting;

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
