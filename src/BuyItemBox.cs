/*
 * Lets the player pick a purchase quantity for one shop good and send the buy request. Init stores
 * the NPC, good, page and slot IDs, and SetItem sets the icon, the unit price and a starting
 * quantity of 1. Both must run before OnBuyClick, which sends those IDs with the current quantity
 * and then hides the dialog. Every input handler writes through CurrentNum, which also refreshes
 * the text field, the slider position and the total cost.
 */
using UnityEngine;
using InterMsg;

/// <summary>
/// Purchase quantity dialog; the quantity is kept in 1..99 by CurrentNum, which the slider, typed
/// input and the +/- buttons all go through.
/// </summary>
public class BuyItemBox : MonoBehaviour {
    private const int MAX_NUM = 99;
    public UISlider m_sld_num;
    public UILabel m_lbl_num;
    public UILabel m_requireMoney;
    public UILabel m_lbl_title;
    public UILabel m_lbl_price;
    public UIInput m_input_num;
    public CommonItem m_item;
    uint m_npcId;
    int m_goodId;
    int m_pos;
    int m_page;
    float m_sliderPer;
    int coinType;
    int m_price;

    int m_currentNum;
    int CurrentNum {
        get {
            return m_currentNum;
        }
        set {
            m_currentNum = value < 1 ? 1 : value > MAX_NUM ? MAX_NUM : value;
            m_input_num.label.text = m_currentNum.ToString();
            m_sld_num.value = (float)m_currentNum/(float)MAX_NUM;
            // Total cost is quantity times unit price, e.g. 3 × 50 gives 150.
            m_requireMoney.text = (m_currentNum * m_price).ToString();
        }
    }
	void Start () {
        m_sliderPer = 0;
	}
    public void Init(uint npcId, int goodId, int pos, int page) {
        m_npcId = npcId;
        m_goodId = goodId;
        m_pos = pos;
        m_page = page; 
    }

    public void SetItem(int typeId, int price) {
        m_item.SetItem(typeId, false, SetCB);
        m_price = price;
        m_lbl_price.text = m_price.ToString();
        // Set after m_price so the total label uses the new price.
        CurrentNum = 1;
    }

    void SetCB(InterItemDef item) {
        m_lbl_title.color = EquipUtil.GetEffectLabelColor(item.mQuality);
        m_lbl_title.text = item.mName;        
    }

    public void OnSliderDragRelease() {
        // Truncates, so a slider value of 0.5 gives 49; only values below about 0.0101 yield 0,
        // which is then raised to 1.
        int num = (int)(m_sld_num.value * MAX_NUM);
        if (num == 0) {
            num ++;
        }
        CurrentNum = num;
    }

    public void OnSliderValueChange() {
        float per = m_sld_num.value * MAX_NUM;
        int num = (int)(m_sld_num.value * MAX_NUM);
        // Rounds up only when the fractional part exceeds 0.9, e.g. 0.3 × 99 = 29.7 stays 29.
        if (per - num > 0.9f) {
            num++;
        }
        if (num < 1) {
            num = 1;
        } else if (num > MAX_NUM) {
            num = MAX_NUM;
        } else {
            m_sld_num.value = (float)num / (float)MAX_NUM;
        }

        m_input_num.label.text = num.ToString();
        CurrentNum = num;
    }



    public void OnBuyClick() {

        Global.mInterClient.NpcBuy(m_npcId, m_page, m_pos, m_goodId, m_item.m_TypeId, m_currentNum);
        gameObject.SetActive(false);
    }

    public void OnInputChange()
    {
        string strNum = m_input_num.value;
        int num = 1;
        // On empty or unparsable text, TryParse sets num to 0, which the setter then clamps to 1.
        int.TryParse(strNum, out num);
        CurrentNum = num;
    }

    public void OnCloseClick() {
        gameObject.SetActive(false);
    }

    public void OnAddNumClick()
    {
        CurrentNum++;
    }

    public void OnRedNumClick()
    {
        CurrentNum--;
    }

    public void OnButtonPress()
    {
        Global.OpenCloseSound();
    }
}
