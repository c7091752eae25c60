using System.Collections.Generic;

namespace InterMsg
{
    /// <summary>A guild from the guild list and its member, enemy and friend tables.</summary>
    public class InterGuild
    {
        public string mName = "", mMasterName = "", mDesp = "", mNotice = "";
        public int mMemberNumber, mMasterLevel, mDonation, mLevel, IsKingGuild, Member_Max, mMydonation, mGuildPower, mNextLevelDonation;
        public uint guild_set;
        public Dictionary<object, object> mRealMembers, mEnteringMembers, mEnemys, mFriends;
    }
}
