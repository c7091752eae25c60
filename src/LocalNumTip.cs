/*
 * A numeric badge. UpdateState displays a positive count pushed by LocalTipManager and hides the
 * badge otherwise; tapping forwards the ID to the manager, which clears its local state.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalNumTip : LocalTipBase
{
    public GameObject m_NumBG;
    public UILabel m_lbl_num;
    int num;

    public override void UpdateState(int num)
    {
        base.UpdateState(num);
        // Zero or negative hides the background and blanks the text, but the label object stays
        // active.
        if (num > 0)
        {
            m_NumBG.SetActive(true);
            m_lbl_num.gameObject.SetActive(true);
            m_lbl_num.text = num.ToString();
        }
        else
        {
            m_NumBG.SetActive(false);
            m_lbl_num.text = string.Empty;
        }
    }

    /// <summary>
    /// Mirrors LocalTipManager.GetState through m_ltm but without adding children. An ID missing
    /// from the enabled list scores 0. Otherwise the score is the larger of the local state and the
    /// activity count; for example, daily state 1 and activity count 3 give 3.
    /// </summary>
    public override int GetState()
    {
        int value = 0;
        
        List<int> data = Global.mInterClient.mEnable_Window["windownid"] as List<int>;
        if (data.Contains(ID))
        {
            if (LittleMap.mActivityNum.ContainsKey(ID))
            {
                if (m_ltm.GetDaily().ContainsKey(ID))
                    value = m_ltm.GetDaily()[ID] > LittleMap.mActivityNum[ID] ? m_ltm.GetDaily()[ID] : LittleMap.mActivityNum[ID];
                else if (m_ltm.GetTimely().ContainsKey(ID))
                    value = m_ltm.GetTimely()[ID] > LittleMap.mActivityNum[ID] ? m_ltm.GetTimely()[ID] : LittleMap.mActivityNum[ID];
                else
                    value = LittleMap.mActivityNum[ID];
            }
            else if (m_ltm.GetDaily().ContainsKey(ID))
            {
                value = m_ltm.GetDaily()[ID];
            }
            else if (m_ltm.GetTimely().ContainsKey(ID))
            {
                value = m_ltm.GetTimely()[ID];
            }
        }

        return value;
    }

    public void OnTapped()
    {
        LocalTipManager.Instance.OnTappedTip(ID);
    }
}
