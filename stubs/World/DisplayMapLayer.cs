// Stands in for a layer of the world display (the map's objects): it prints what it is asked to redraw.
public class DisplayMapLayer
{
    public void SetHidePlayer()
    {
        System.Console.WriteLine("world: show at most " + DisplayMap.mShowPlayerNum + " other players");
    }

    /// <summary>
    /// The object of a ghost the client knows on this map (players and NPCs alike), or null.
    /// </summary>
    public DisplayObject find_object(uint id)
    {
        InterMsg.InterMap map = Global.mInterClient.mMap;
        lock (map.mGhosts)
            return map.mGhosts.ContainsKey(id.ToString()) ? new DisplayObjectPlayer { mID = id } : null;
    }
}
