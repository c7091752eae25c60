namespace InterMsg
{
    /// <summary>The gem item ids in the four holes of one equipment bar; 0 is an empty hole.</summary>
    public class EquipGemInfo
    {
        public int mHoldItemId1, mHoldItemId2, mHoldItemId3, mHoldItemId4;
    }
}
