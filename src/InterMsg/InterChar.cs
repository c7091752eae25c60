namespace InterMsg
{
    /// <summary>One entry of the account's character list (12305).</summary>
    public class InterChar
    {
        public int mLevel, mJob, mGender, mOnline;
        public string mName = "";
    }
}
