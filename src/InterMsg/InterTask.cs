namespace InterMsg
{
    /// <summary>A quest of the main character (16146, 13137).</summary>
    public class InterTask
    {
        public int mTaskID, mFlags, mState, mParam_1, mParam_2, mParam_3, mParam_4, mDespState;
        public string mName = "", mShortDesp = "", mDesp = "";
    }
}
