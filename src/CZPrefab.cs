/*
 * Fills one recharge offer tile from a symbol_price_yuanbao_bonus string and starts a charge for
 * its yuanbao amount when clicked. SetDate picks the tile art by index and parses the fields into
 * mMoney, mYuanBao and mAdd. In BT edition it multiplies the yuanbao by 20 and replaces the bonus
 * with a tiered share from SetBtPrice.
 */
using UnityEngine;

public class CZPrefab : MonoBehaviour {
	
    public UISprite mBG1;
    public UISprite mBG2;

    public UISprite mBOXBG;
    public UILabel mYuanBaoLabel;
    public UILabel mMoneyLabel;
    public UILabel mMoreLabel;
	public GameObject mAddObj;


    int mYuanBao = 0;
    int mAdd = 0;
	float mMoney =0.0f;

	private Recieve m_Recieve;
	// Use this for initialization
	void Start () {
		m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
	}

    public void SetDate(int index, string msg)
    {
        if (index == 0)
        {
            string color = "landi_cz"; mBG2.spriteName = color; mBG1.spriteName = color;
        }
        else
        {
            string color = "lvdi_cz"; mBG2.spriteName = color; mBG1.spriteName = color;
        }
        string str = "yuanbao" + (index + 1).ToString();
        // Box art follows the index up to yuanbao6. Index 6 or more, which would give yuanbao7 or
        // higher, reuses yuanbao6.
        if (index > 5)
        {
            str = "yuanbao6";
        }
        mBOXBG.spriteName = str;
        mBOXBG.MakePixelPerfect();
        string[] s = msg.Split(new char[] { '_' });
        if (s.Length > 1)
        {
			float.TryParse(s[1],out mMoney);
            // The label joins the currency field and the price, so ￥ and 12.00 give ￥12.00.
            mMoneyLabel.fontSize = 26; mMoneyLabel.text = s[0] + s[1]; mMoneyLabel.color = Color.white;
            if (s.Length > 2)
            {
                int.TryParse(s[2], out mYuanBao);
				mYuanBao = Global.IsBTEdition ?  mYuanBao * 20 : mYuanBao;
                mYuanBaoLabel.text = mYuanBao.ToString();
                mYuanBaoLabel.color = new Color(254f / 255f, 176f / 255f, 25f / 255f);

                if (s.Length > 3)
                {
                    int.TryParse(s[3], out mAdd);
                    if (mAdd > 0)
                    {
                        mAddObj.SetActive(true);
						if(Global.IsBTEdition)
						{
							// The BT bonus ignores the parsed bonus and depends on price. Example:
							// price 648 with 6480 yuanbao, ×20 to 129600, falls in the 20% tier
							// and earns 25920.
							mAdd = SetBtPrice((int)mMoney,mYuanBao);
						}
                        mMoreLabel.text = "另赠 [00ff00]" + mAdd.ToString() + "[-] 元宝"; 
                        mMoreLabel.color = Color.white;
                    }
                    else
                    {
                        mAddObj.SetActive(false);
                    }
                }
            }
        }
    }

    public void ChongZhi_Click()
    {
        Global.uiMsgReceive.JiaZai.SetActive(true);
		// Charges the yuanbao shown, including the BT ×20. This relies on Start having already
		// found m_Recieve.
		m_Recieve.ChargeCoin(mYuanBao);
        }
	
	/// <summary>
	/// BT元宝折扣计算
	/// </summary>
	/// <param name="yuan">对应的人民币</param>
	/// <param name="yuanBao">不加折扣的元宝</param>
	/// <returns></returns>
	int SetBtPrice(int yuan,int yuanBao)
	{
		int count = 0;
		if(yuan < 328)
		{
			// The cast truncates toward zero, so 10% of 1205 gives 120.
			count = (int)(yuanBao * 0.1);
		}else if(328 <= yuan && yuan <= 1999)
		{
			count = (int)(yuanBao * 0.2);
		}else if(2000 <= yuan && yuan < 5000)
		{
			count = (int)(yuanBao * 0.3);
		}else if(yuan >= 5000)
		{
			count = (int)(yuanBao * 0.5);
		}
		return count;
	}
        
	public void ButtonSound()
	{
		Global.OpenCloseSound();
	}
}
