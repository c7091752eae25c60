/*
 * Shows one JYLPanel row from a '#'-separated record; a click runs the record's link event with
 * its seed and closes the panel.
 */
using UnityEngine;

public class JYLItem : MonoBehaviour 
{
	public UISprite spriteHead;
	public UILabel labelName;
	public UILabel labelDesc;
	private JYLPanel panel;
	
	private string buttonEvent;
	
	private int seed = 0;

	public void Init(JYLPanel panel,string content, int seed)
	{
		this.panel = panel;
		HandleContent (content);
        this.seed = seed;
    }
	
	//设置名字,buttonEvent
	private void HandleContent(string content)
	{
		// Needs six non-empty fields; a blank field is dropped and shifts the ones after it.
		string[] dataArr = content.Split (new char[]{'#'},System.StringSplitOptions.RemoveEmptyEntries);
		
		spriteHead.spriteName = dataArr [0];
		labelName.text = dataArr [1] + "\nLv." + dataArr [2] + "[" + dataArr [3] + "转]";
		labelDesc.text = dataArr [4];
		buttonEvent = dataArr [5];
	}

	public void OnItemClick()
	{
		// Marked before closing so the panel's OnDestroy skips its cancel event.
		panel.ClickItem ();
		XmlDataParse.mInstance.ParseLinkText (buttonEvent, string.Empty, false, seed, false);
		AFUIManager.GetInstance ().Close ("jylpanel");
	}

}
