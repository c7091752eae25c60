namespace InterMsg
{
    /// <summary>An item the main character holds: bag positions are 0 and up, equipped slots negative.</summary>
    public class InterItem
    {
        public int mTypeID, mPosition, mZipNum, mUpgradeCount, mQuality, mSubType, mComat_effectiveness;
        /// <summary>Bit 0: the item is bound.</summary>
        public int mItemFlags;
        public int mWashPrayAdd1, mWashPrayAdd2, mWashPrayAdd3, mWashPrayAdd4;
        public int mWashPrayflags1, mWashPrayflags2, mWashPrayflags3, mWashPrayflags4;
        public int mItemlevel, mLuck, mDuraMax, mDuration, mAddAC, mAddMAC, mAddDC, mAddMC, mAddSC, mProtect, mAddHp, mAddMp, mCritRate;
        public int mStrongHp, mStrongMp, mStrongAc, mStrongAcMax, mStrongMac, mStrongMacMax, mStrongDc, mStrongDcMax, mStrongMc, mStrongMcMax, mStrongSc, mStrongScMax;
    }
}
