/*
 * Extends the map ghost with state that only the player's own character carries: experience, full
 * combat stats, reborn and attribute-point figures, bound and unbound money, hunt-life bonuses,
 * and the skill, item, task and gem tables. It is plain data with public fields and no methods, so
 * the code that fills it and the code that reads it share these fields directly. Id, position, HP,
 * MP and level are inherited from InterGhost.
 */
using System.Collections.Generic;

namespace InterMsg
{
    /// <summary>The player's own character: a ghost with its stats, money, skills, items, tasks and team.</summary>
    public class InterMainCharacter : InterGhost
    {
        public int mCloth, mWeapon, mHair, mWing;
        /// <summary>
        /// These five are uint, so they never go negative; adding one to an int field yields a
        /// long.
        /// </summary>
        public uint mExperience, mExperienceNext, mCreatTime, mLevelUpTime, mGuildSet;
        public int mMaxHp, mMaxMp, mBurden, mMaxBurden, mMaxLoad, mLoad, mMaxBrawn, mBrawn;
        public int mMaxAC, mAC, mMaxMAC, mMAC, mMaxDC, mDC, mMaxMC, mMC, mMaxSC, mSC;
        public int mAccuracy, mDodge, mCritRate, mLuckyValue, mAngerMax, mShenshi, mZhenqi, mAllce;
        public int mJob, mGender, mTeXiao, mEquipEffect, mVcoinAccu, mVip, mVipDraw, timelevel, mRemainTimeTipEquipt;
        public int mGhostGender, mGhostJob, mType, mLoadtime;
        public int mRebornPropsPoint, mDCReb, mMCReb, mSCReb, mACReb, mMACReb, mAccuracyReb, mDodgeReb, mHPMAXReb, mMPMAXReb;
        public int mRebornSuccessProb, mGiftRebornTimes, mRemainRebornTimes, mRebornNeedGameMoney, mRebornNeedVCoin, mNeedLevel, mDownLevel, mAddAttrPoint;
        public int IncrDCPoint, IncrMCPoint, IncrSCPoint, IncrACPoint, IncrMACPoint, IncrHPMAXPoint, IncrMPMAXPoint, IncrAccuracyPoint, IncrDodgePoint;
        public int mGameMoney, mGameMoneyBind, mVCoin, mVCoinBind, mConsignGameMoney, mConsignVcoin;
        /// <summary>
        /// There is one field for each of the 17 bonus attributes of InterHuntLifeDef, from dc to
        /// antimagic.
        /// </summary>
        public int mHuntLifeDC, mHuntLifeDCMAX, mHuntLifeMC, mHuntLifeMCMAX, mHuntLifeSC, mHuntLifeSCMAX, mHuntLifeAC, mHuntLifeACMAX,
            mHuntLifeMAC, mHuntLifeMACMAX, mHuntLifeHP, mHuntLifeMP, mHuntLifeAccuracy, mHuntLifeDodge, mHuntLifeLuck, mHuntLifeCritRate, mHuntLifeAntiMagic;
        public int GuildDonation, MemberDonation, mGhostMode, mGroupPickMode, mAttackMode;
        public int mGemStone, mUpgradeCount;
        /// <summary>Skill number to InterSkill.</summary>
        public Dictionary<object, object> mSkills = new Dictionary<object, object>();
        /// <summary>Position (boxed int) to InterItem; negative positions are equipped slots.</summary>
        public Dictionary<object, object> mItems = new Dictionary<object, object>();
        /// <summary>Task id to InterTask.</summary>
        public Dictionary<object, object> mTasks = new Dictionary<object, object>();
        /// <summary>
        /// Holds one untyped dictionary per team member, so readers must cast every value they take
        /// out.
        /// </summary>
        public List<Dictionary<object, object>> mGroupMembers = new List<Dictionary<object, object>>();
        /// <summary>Equipment bar id to the gems in its holes (16404).</summary>
        public Dictionary<int, EquipGemInfo> mEquipGemInfoDic = new Dictionary<int, EquipGemInfo>();
    }
}
