using System.Collections.Generic;
using InterMsg;

/// <summary>
/// The status badges of a character: the tip of a badge id, the badge id of a gem star level, and
/// which ring effects (bits of mEquipEffect) are on.
/// </summary>
public class AttributeUtil
{
    /// <summary>Gem star level (5 to 10) to its badge id.</summary>
    public static Dictionary<int, int> starLevelDictionary = new Dictionary<int, int>
    {
        { 5, 205 }, { 6, 206 }, { 7, 207 }, { 8, 208 }, { 9, 209 }, { 10, 210 }
    };

    public string GetStatText(int id, InterMainCharacter c)
    {
        switch (id)
        {
            case 1: return "元神等级：" + c.yuanshenlevel;
            case 2: return "VIP特权";
            case 3: return "公会会长";
            case 4:
            case 5:
            case 6: return "金币：" + c.mGameMoney;
            case 100: return "全身强化：+" + c.mUpgradeCount;
        }
        if (starLevelDictionary.ContainsValue(id))
            return "宝石星级：" + c.mGemStone;
        return "戒指特效：" + id;
    }

    /// <summary>
    /// True when bit pos (0 the lowest) of the base-2 text is 1.
    /// </summary>
    public bool hasRingEffect(string bits, int pos)
    {
        return pos < bits.Length && bits[bits.Length - 1 - pos] == '1';
    }
}
