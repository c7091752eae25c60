// Stands in for an object of the world display.
public class DisplayObject
{
    public int mObjectType;

    /// <summary>The ghost's id on the map; the main player's object stands for the main character.</summary>
    public uint mID;

    // The cell the object stands on, as the client last heard it from the server.
    public int mLogicPositionX { get { InterMsg.InterGhost g = Ghost(); return g == null ? 0 : g.mX; } }
    public int mLogicPositionY { get { InterMsg.InterGhost g = Ghost(); return g == null ? 0 : g.mY; } }

    InterMsg.InterGhost Ghost()
    {
        if (Global.mInterClient == null) return null;
        if (this == DisplayMap.mTarget) return Global.mInterClient.mMainCharacter;
        InterMsg.InterMap map = Global.mInterClient.mMap;
        lock (map.mGhosts)
            return map.mGhosts.ContainsKey(mID.ToString()) ? map.mGhosts[mID.ToString()] : null;
    }
}
