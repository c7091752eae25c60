using System.Collections.Generic;
using InterMsg;
using UnityEngine;

/// <summary>
/// The gem bar of one equipment slot (position, e.g. -4) of a character (the target id): the icons
/// of the gems in the slot's four holes. The client keeps the gems of the player's own bars only
/// (mEquipGemInfoDic, keyed by bar ids whose last two digits are the slot, e.g. 10004 for -4).
/// </summary>
public class EquipGemBar : MonoBehaviour
{
    public int position;
    public int targetID = -1;
    public List<UITexture> gems;

    public void SetTargetID(int targetID)
    {
        this.targetID = targetID;
        int[] ids = new int[4];
        InterMainCharacter me = Global.mInterClient.mMainCharacter;
        if (targetID == (int)me.mID)
        {
            foreach (KeyValuePair<int, EquipGemInfo> bar in me.mEquipGemInfoDic)
            {
                if (bar.Key % 100 == -position)
                    ids = new int[] { bar.Value.mHoldItemId1, bar.Value.mHoldItemId2, bar.Value.mHoldItemId3, bar.Value.mHoldItemId4 };
            }
        }
        for (int i = 0; i < gems.Count && i < ids.Length; i++)
        {
            UITexture gem = gems[i];
            gem.mainTexture = null;
            gem.gameObject.SetActive(ids[i] != 0);
            if (ids[i] != 0)
                EquipUtil.GetDesp(ids[i], (def, p) => EquipUtil.LoadIcon(gem, def), null);
        }
    }
}
