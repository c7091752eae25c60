namespace InterMsg
{
    /// <summary>A safe area on the current map (16169).</summary>
    public class InterMapSafeArea
    {
        public string mMapID = "";
        public int mX, mY, mSize;
    }
}
