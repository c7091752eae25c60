// Stands in for the game's world display (the map and its objects): it keeps the values the UI sets.
public class DisplayMap
{
    /// <summary>
    /// The main player's display object.
    /// </summary>
    public static DisplayObjectPlayer mTarget = new DisplayObjectPlayer();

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
}
