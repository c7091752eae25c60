using System.Collections.Generic;

namespace InterMsg
{
    /// <summary>
    /// An item type's description (16151). An item's kind is its type id / 10000; the kinds follow
    /// the equipped-slot tables of the UI: kind k sits in slot -2k (5 and 6 have two slots each).
    /// </summary>
    public class InterItemDef
    {
        public int mTypeID, mQuality, mIconID, mResourceID, mNeedType, mNeedParam, mNeedParam2, mCanPray, mComatEffectiveness;
        public int mCritRate, mLuck, mDurationMax, mMaxHp, mAC, mACMax, mMAC, mMACMax, mDC, mDCMax, mMC, mMCMax, mSC, mSCMax;
        public string mName = "";

        /// <summary>Artifact id to {"id", "type", "level"} (16334).</summary>
        public static Dictionary<int, Dictionary<string, int>> shenqi = new Dictionary<int, Dictionary<string, int>>();

        private const int BAG_SIZE = 60;
        private const int KIND_CLOTH = 3, KIND_GEMSTONE = 13;

        public static int BagSize() { return BAG_SIZE; }
        public static bool IsPosInBag(int position) { return position >= 0 && position < BAG_SIZE; }

        /// <summary>Anything worn in a slot: kinds 2-24, 31, 35-38, 42-43 and 61-64, gems included.</summary>
        public static bool IsEquipment(int typeId)
        {
            int k = typeId / 10000;
            return (k >= 2 && k <= 24) || k == 31 || (k >= 35 && k <= 38) || k == 42 || k == 43 || (k >= 61 && k <= 64);
        }

        /// <summary>The god-furnace pieces worn at -70 to -76.</summary>
        public static bool IsMagicEquipment(int typeId) { int k = typeId / 10000; return k >= 35 && k <= 38; }
        public static bool IsGemStone(int typeId) { return typeId / 10000 == KIND_GEMSTONE; }
        /// <summary>Spirit equipment, kinds 15-22.</summary>
        public static bool IsYuanShenEquip(int typeId) { int k = typeId / 10000; return k >= 15 && k <= 22; }
        public static bool IsCloth(int typeId) { return typeId / 10000 == KIND_CLOTH; }
    }
}
