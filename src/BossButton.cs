using UnityEngine;

/// <summary>
/// Category button on the left: holds its key and reports it when clicked.
/// </summary>
public class BossButton : MonoBehaviour {
    public GameObject RedPoint;
    public UISprite BG;
    public UILabel RedPiontNum;
    public UILabel mName;
    public string mState;
    public delegate void BossBtnEvent(string state);
    public BossBtnEvent ClickEvent;

    public void SetItemName(string context,string state,BossBtnEvent ClickEvent) {
        mName.text = context;
        this.mState = state;
        this.ClickEvent = ClickEvent;
    }

	/// <summary>
	/// 设置红点显示
	/// </summary>
	/// <param name="contex">Contex.</param>
	/// <param name="isDisplay">If set to <c>true</c> is display.</param>
	public void SetRedPonintDisplay(string contex,bool isDisplay){
		// The number is set even when the dot is hidden, so pass "" when hiding.
		RedPiontNum.text=contex;
		RedPoint.gameObject.SetActive(isDisplay);
	}

	/// <summary>
	/// 设置按钮背景
	/// </summary>
	/// <param name="isDisplay">If set to <c>true</c> is display.</param>
	public void SetBtnBG(bool isDisplay){
		if(isDisplay){
			BG.spriteName = "zuoan_hong";
		}
		else{
			BG.spriteName = "zuoan_hei";
		}
	}

	/// <summary>
	/// 添加拖动组件
	/// </summary>
	public void AddDragCompont(){
		// Adds a new component on every call, so call once per button.
		BG.gameObject.AddComponent<UIDragScrollView>();
	}
	/// <summary>
	/// 点击监听
	/// </summary>
	public void OnBtnClick(){
		if(ClickEvent!=null){
			// Nothing happens until SetItemName has set a handler.
			ClickEvent(mState);
		}
	}
}
