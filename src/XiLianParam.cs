/*
 * Shows one wash attribute slot of an item. SetParam reads that slot's amount and flag from the
 * item by index, maps flag/100 to an attribute name and flag%100 to a level shown as a colored
 * number. Lock_Click toggles the check mark through LockAble, which also sends the slot to the
 * client. ClearParam resets fields and labels before each fill, so a slot with no amount shows the
 * placeholder text.
 */
using UnityEngine;

using InterMsg;

//装备上的每条属性
public class XiLianParam : MonoBehaviour 
{
	public UILabel mTypeLabel;		//洗练属性
	public UILabel mPointLabel;		//洗练数值
	public UILabel mStarLabel;
	public GameObject Gou;
	
	
	public bool isLocked;		//维护锁状态
	public string mType = string.Empty;	//洗练属性
	public int mIndex;
	public int mLevel;
	public int mAddPoint;
	InterItem mItem;
	
	//设置参数
	public void SetParam(int index,InterItem item,bool resetlock)
	{
		mIndex = index;
		mItem = item;
		if(resetlock)
		{
			// Clears the check mark locally only; sendmsg is false, so nothing is sent.
			LockAble(false,false);
		}
		
		if(mItem==null)
		{
			Debug.Log("InterItem = null");
			ClearParam();
			return;
		}
		
		// Without this reset, values from a previously shown item would stay when the new slot's
		// point is 0.
		ClearParam();
		
		int point = 0;			//该洗练属性的值
		int inttype = 0;		//该洗练属性的类型
		switch(mIndex)
		{
		case 0:
			point = item.mWashPrayAdd1;
			inttype = item.mWashPrayflags1;
			break;
		case 1:
			point = item.mWashPrayAdd2;
			inttype = item.mWashPrayflags2;
			break;
		case 2:
			point = item.mWashPrayAdd3;
			inttype = item.mWashPrayflags3;
			break;
		case 3:
			point = item.mWashPrayAdd4;
			inttype = item.mWashPrayflags4;
			break;						
		default:
			Debug.Log("XILIAN_TypeError");
			return;
		}
		
		if(point>0)
		{
			// The flag packs the type in the hundreds and the level in the remainder, e.g. 705
			// gives 血量 at level 5.
			switch(inttype/100)	
			{
			case 1:
                mType = "最小物攻";
				break;
			case 2:
                mType = "最大物攻";
				break;
			case 3:
                mType = "最小魔攻";
				break;
			case 4:
                mType = "最大魔攻";
				break;
			case 5:
                mType = "最小道攻";
				break;
			case 6:
                mType = "最大道攻";
				break;
			case 7:
				mType = "血量";
				break;
			case 8:
                mType = "最小物理防御";
				break;
			case 9:
                mType = "最大物理防御";
				break;
			case 10:
                mType = "最小魔法防御";
				break;
			case 11:
                mType = "最大魔法防御";
				break;
			case 12:
				mType = "暴击";
				break;
			default:
				mType = "当前无洗炼属性";
				break;
			}
			
			mLevel= inttype%100;
			mAddPoint = point;
		
		}
		
		if(mAddPoint>0)
		{
			mTypeLabel.text = mType;
			mPointLabel.text ="+ "+ mAddPoint;
			
			string starColor = string.Empty;
			// Levels share colors in pairs (4-5, 6-7, 8-9), 10 has its own, and any other level is
			// white; "[-]" closes the color tag.
			switch(mLevel)
			{
			case 4:
			case 5:
				starColor = "[00b1ff]";
				break;
			case 6:
			case 7:
				starColor = "[f100ff]";
				break;
			case 8:
			case 9:
				starColor = "[ff8400]";
				break;
			case 10:
				starColor = "[ff0000]";
				break;
			default:
				starColor = "[ffffff]";
				break;
			}
			mStarLabel.text = starColor + mLevel.ToString()+"[-]";
		}
	}
	
	//按键事件
	public void Lock_Click()
	{
	    if(isLocked)
		{
			LockAble(false,true);
		}
		else
		{
			// Only a slot with a value can be locked.
			if(mAddPoint>0)
			{
				LockAble(true,true);
			}
			else
			{
				Global.Alert("先洗炼才能锁定！");
			}
		}
		
	}
	
	//锁定与否
	void LockAble(bool islock = false,bool sendmsg = false)
	{
		Gou.gameObject.SetActive(islock);
		
		isLocked = islock;
		
		if(sendmsg && mItem!=null)
		{
			// The slot is sent 1-based and negated to unlock, e.g. index 2 unlocking sends -3.
			int slot = mIndex + 1;
			if(!islock)
			{
				slot = -slot;
			}
			Global.mInterClient.EquipPrayerUpgrade(mItem.mPosition,slot);
		}
	}
	
	void ClearParam()
	{
		mType = string.Empty;
		
		mLevel = 0;
		mAddPoint = 0;
		
		mTypeLabel.text = "当前无洗炼属性";
		mPointLabel.text = "/";
		mStarLabel.text = "0";
	}
	
	public void ButtonSound()
	{
		Global.OpenCloseSound();
	}
}
