namespace InterMsg
{
    /// <summary>
    /// The gem holes of one equipment bar (16403): the bar id (e.g. 10004 for position -4), and per
    /// hole its type (one above the gem sub type less 100; 101 takes any gem) and the level it opens at.
    /// </summary>
    public class EquipBarGemInfo
    {
        public int mPosID;
        public int mHoldType1, mHoldType2, mHoldType3, mHoldType4;
        public int mHoldLevel1, mHoldLevel2, mHoldLevel3, mHoldLevel4;
    }
}
