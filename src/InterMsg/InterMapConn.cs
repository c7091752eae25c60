namespace InterMsg
{
    /// <summary>A teleport link from the current map (16168).</summary>
    public class InterMapConn
    {
        public string mMapID = "", mDesMapID = "", mDesMapName = "";
        public int mFromX, mFromY, mDesX, mDesY, mSize;
    }
}
