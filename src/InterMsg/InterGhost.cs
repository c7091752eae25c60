using System.Collections.Generic;

namespace InterMsg
{
    /// <summary>A player, monster or NPC on the current map, keyed in InterMap.mGhosts by its id.</summary>
    public class InterGhost
    {
        public uint mID;
        public string mName = "", mNamePre = "", mNamePro = "", mGuildName = "", mGroupName = "", mGroupLeader = "";
        public int mX, mY, mDir, mHp, mMp, mLevel, mRebornLevel, yuanshenlevel, mDead, mIconAdd, mNpcShowFlags, mNpcGoodPage, mGuildTitle, mGroupID;
        public List<InterGoods> mNpcGoods = new List<InterGoods>();
    }
}
