namespace InterMsg
{
    /// <summary>An NPC marker of the mini-map (16228).</summary>
    public class InterMapMiniNpc
    {
        public string mMapID = "", mNpcName = "", mAliasName = "";
        public int mX, mY;
    }
}
