/*
 * Drives one upgrade button on the artifact screen: ScaleUp or ScaleDown is called with a target
 * scale and duration, iTween animates the texture, and the tween's completion callback sets the
 * panel depth and shows or hides the background. Meanwhile Update fades the name label between 0.7
 * and 1 alpha, using two flags that the scale calls set. Taps and swipes go to the object in
 * mTarget, either through its JingLian component or by SendMessage. SetTexture reads the item's
 * type and level from InterItemDef.shenqi and picks a width, height and local offset for the
 * texture.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

//神器升阶界面上的按钮

public class SQSJ : MonoBehaviour 
{
	/// <summary>
	/// Its depth switches between 99 and 98 when a scale tween finishes, so the enlarged button
	/// draws on top.
	/// </summary>
	public UIPanel mPanel;
	/// <summary>
	/// Made visible only after a grow tween finishes. Its world x is the dividing line between left
	/// and right taps in On_Click.
	/// </summary>
	public UISprite mBG;
	/// <summary>
	/// This is the object that is scaled. Only its localScale.x is compared against the target, so
	/// the scale is assumed to be uniform. SetTexture changes its size and position but not its
	/// scale.
	/// </summary>
	public UITexture mTexture;
	public UILabel mName;
	/// <summary>
	/// While this is null, On_Click, On_Press and On_DragOver do nothing.
	/// </summary>
	public GameObject mTarget;
	
	/// <summary>
	/// Key into InterItemDef.shenqi; SetTexture reads the "type" and "level" entries stored under
	/// it.
	/// </summary>
	public int TypeID;
	
	public int mIndex;//1，2，3表示
	
	
	/// <summary>
	/// Both fade flags are false by default. ScaleUp and ScaleDown each clear one and set the
	/// other, so only one fade runs at a time.
	/// </summary>
	bool AlphaUp  = false;
	bool AlphaDown = false;
	/// <summary>
	/// Screen x of the first touch, saved by On_Press and compared in On_DragOver.
	/// </summary>
	float DragPosX = 0;
	// Update is called once per frame
	void Update ()
	{
		// Alpha changes at one unit per second. At 60 fps each frame adds about 0.0167, so going
		// from 0.7 to 1 takes about 18 frames. The overshoot on the last frame is clamped and the
		// flag is cleared.
		if(AlphaUp)
		{
			mName.alpha += Time.deltaTime;
			if(mName.alpha > 1)
			{
				mName.alpha = 1;
				AlphaUp = false;
			}
		}
		// Stops at 0.7 instead of 0, so a shrunk button's name stays partly visible.
		if(AlphaDown)
		{
			mName.alpha -= Time.deltaTime;
			if(mName.alpha < 0.7f)
			{
				mName.alpha = 0.7f;
				AlphaDown = false;
			}
		}
	}
	
	//大浮标事件
	public void ScaleUp(float Scale,float mTime)
	{
		// No tween starts if the texture is already at or above the target. In that case
		// ScaleUpOver never runs, and the depth and background stay as they were.
		if(mTexture.transform.localScale.x < Scale)
		{
			
			// Because "islocal" is set, the tween animates localScale. The z scale is fixed at 1,
			// and "oncompletetarget" sends the ScaleUpOver callback to this button instead of to
			// the texture.
			iTween.ScaleTo(mTexture.gameObject, iTween.Hash("scale",new Vector3(Scale,Scale,1), "time",mTime, "easeType",iTween.EaseType.linear,
			"islocal",true,"oncomplete", "ScaleUpOver", "oncompletetarget", gameObject));
		}
		
		// Restarts the name fade from 0.7 whenever it is not fully opaque, so a half-done
		// fade-down is replaced by a full fade-up of 0.3 alpha, about 0.3 seconds at one unit per
		// second.
		if(mName.alpha < 1)
		{
			mName.alpha = 0.7f;
			AlphaDown = false;
			AlphaUp = true;
		}	
	}
	/// <summary>
	/// Mirror of ScaleUp: shrinks only when larger than the target, and starts a fade from 1 down
	/// to the 0.7 floor.
	/// </summary>
	public void ScaleDown(float Scale,float mTime)
	{
		// No tween starts if the texture is already at or below the target, so ScaleDownOver does
		// not run and the background stays as it is.
		if(mTexture.transform.localScale.x > Scale)
		{
			// Uses the same linear local-scale tween as ScaleUp but with the ScaleDownOver
			// callback, so whichever tween finishes last decides the depth.
			iTween.ScaleTo(mTexture.gameObject, iTween.Hash("scale",new Vector3(Scale,Scale,1), "time",mTime, "easeType",iTween.EaseType.linear,
			"islocal",true,"oncomplete", "ScaleDownOver", "oncompletetarget", gameObject));
		}
		// Checks for strictly above 0.7, so a label already at the floor is left alone and no fade
		// restarts.
		if(mName.alpha > 0.7f)
		{
			mName.alpha = 1f;
			AlphaUp = false;
			AlphaDown = true;
		}
	}

	void OnDestroy()
	{
		// Stops any running tween so iTween does not call ScaleUpOver or ScaleDownOver on this
		// destroyed object.
		iTween.Stop(mTexture.gameObject);
	}
	//按键事件
	public void On_Click()
	{
		// A target without a JingLian component ignores taps.
		if(mTarget != null)
		{
			JingLian mJingLian = mTarget.GetComponent<JingLian>();
			if(mJingLian != null)
			{
				// Compares the tap with the background centre in world space; a tap right of
				// centre calls Left_Click, left of centre Right_Click, and an exact hit does
				// nothing.
				Vector3 tapPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				if(tapPos.x == mBG.transform.position.x)
				{
					return;
				}
				else if(tapPos.x > mBG.transform.position.x)
				{
					mJingLian.Left_Click();
				}
				else
				{
					mJingLian.Right_Click();
				}
			}
		}
	}
	/// <summary>
	/// Has no effect when there is no target, so DragPosX keeps its previous value.
	/// </summary>
	public void On_Press()
	{
		if(mTarget != null)
		{
			// Reads the first touch, so on a device with no active touch GetTouch(0) throws; the
			// stored x is the reference for On_DragOver.
			DragPosX = Input.GetTouch(0).position.x;
		}
	}
	public void On_DragOver()
	{
		// Sends messages by name through SendMessage rather than calling JingLian, so any
		// component on mTarget with Right_Click or Left_Click receives them.
		if(mTarget != null)
		{
			// Swiping right sends Right_Click and swiping left sends Left_Click, the opposite
			// mapping to a tap in On_Click; equal x sends nothing.
			if(Input.GetTouch(0).position.x > DragPosX)
			{
				mTarget.SendMessage("Right_Click");
			}
			else if(Input.GetTouch(0).position.x < DragPosX)
			{
				mTarget.SendMessage("Left_Click");
			}
		}
	}
	
	/// <summary>
	/// Runs when the grow tween finishes: the enlarged button draws above its neighbours at depth
	/// 99 and shows its background.
	/// </summary>
	void ScaleUpOver()
	{
		mPanel.depth = 99;
		mBG.gameObject.SetActive(true);
		// Runs after SetActive so that the sprite's size is reset to its native pixel size once it
		// is visible again.
		mBG.MakePixelPerfect();
	}
	void ScaleDownOver()
	{
		// Depth 98 puts the shrunk button back under whichever one was enlarged.
		mPanel.depth = 98;
		// Hides the background again, so only the button that most recently finished growing shows
		// one.
		mBG.gameObject.SetActive(false);
	}
	
	
	//设置该浮标对应的物品texture
	public void SetTexture()
	{
		// An unknown TypeID leaves the texture at its current size and position.
		if(InterItemDef.shenqi.ContainsKey(TypeID))
		{
			Dictionary<string,int> mDic = InterItemDef.shenqi[TypeID];
			// If either key is missing, the texture is left unchanged.
			if(mDic.ContainsKey("type") && mDic.ContainsKey("level"))
			{
				// Families 0, 1 and 2 share the same sizes for forms 0 and 1; only form 2 has its
				// own art sizes.
				if(mDic["type"] >= 0 && mDic["type"] < 100)//剑
				{
					// Inside this range, type % 100 equals type itself, so only types 0, 1 and 2
					// match a case. Any other value in 0 to 99 matches nothing and leaves the
					// texture unchanged.
					switch(mDic["type"]%100)
					{
					case 0://长剑
						// Levels 1 to 6 have their own width, height and offset. Any other level,
						// including 0, falls to the default size of 100 by 100 at the local
						// origin.
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 150;
							mTexture.height = 180;
							// The negative y offset moves the art down relative to its parent.
							// Each size has its own offset so that differently sized images line
							// up.
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 2:
							mTexture.width = 172;
							mTexture.height = 188;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 3:
							mTexture.width = 192;
							mTexture.height = 182;
							mTexture.transform.localPosition = new Vector3(-2f,-70f,0f);
							break;
						case 4:
							mTexture.width = 171;
							mTexture.height = 187;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 5:
							mTexture.width = 221;
							mTexture.height = 203;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 6:
							mTexture.width = 231;
							mTexture.height = 184;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						// This default catches levels outside 1 to 6 for this form. The same
						// default appears in every form table.
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					case 1://短剑
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 162;
							mTexture.height = 178;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 2:
							mTexture.width = 166;
							mTexture.height = 178;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 3:
							mTexture.width = 176;
							mTexture.height = 172;
							mTexture.transform.localPosition = new Vector3(-2f,-70f,0f);
							break;
						case 4:
							mTexture.width = 171;
							mTexture.height = 187;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 5:
							mTexture.width = 221;
							mTexture.height = 203;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 6:
							mTexture.width = 187;
							mTexture.height = 183;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					case 2://戟
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 162;
							mTexture.height = 182;
							mTexture.transform.localPosition = new Vector3(18f,-80f,0f);
							break;
						case 2:
							mTexture.width = 178;
							mTexture.height = 194;
							mTexture.transform.localPosition = new Vector3(20f,-85f,0f);
							break;
						case 3:
							mTexture.width = 167;
							mTexture.height = 151;
							mTexture.transform.localPosition = new Vector3(25f,-60f,0f);
							break;
						case 4:
							mTexture.width = 187;
							mTexture.height = 161;
							mTexture.transform.localPosition = new Vector3(0f,-82f,0f);
							break;
						case 5:
							mTexture.width = 159;
							mTexture.height = 163;
							mTexture.transform.localPosition = new Vector3(0f,-84f,0f);
							break;
						case 6:
							mTexture.width = 194;
							mTexture.height = 149;
							mTexture.transform.localPosition = new Vector3(15f,-75f,0f);
							break;
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					}
				}
				else if(mDic["type"] > 99 && mDic["type"] < 200)//刀
				{
					// For example, type 102 enters this branch, 102 % 100 gives 2, and the spear
					// table below is used.
					switch(mDic["type"]%100)
					{
					case 0://长刀
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 150;
							mTexture.height = 180;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 2:
							mTexture.width = 172;
							mTexture.height = 188;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 3:
							mTexture.width = 192;
							mTexture.height = 182;
							mTexture.transform.localPosition = new Vector3(-2f,-70f,0f);
							break;
						case 4:
							mTexture.width = 171;
							mTexture.height = 187;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 5:
							mTexture.width = 221;
							mTexture.height = 203;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 6:
							mTexture.width = 231;
							mTexture.height = 184;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					case 1://短刀
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 162;
							mTexture.height = 178;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 2:
							mTexture.width = 166;
							mTexture.height = 178;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 3:
							mTexture.width = 176;
							mTexture.height = 172;
							mTexture.transform.localPosition = new Vector3(-2f,-70f,0f);
							break;
						case 4:
							mTexture.width = 171;
							mTexture.height = 187;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 5:
							mTexture.width = 221;
							mTexture.height = 203;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 6:
							mTexture.width = 187;
							mTexture.height = 183;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					// Unlike the form 2 entry in the 0 to 99 family, this table has its own sizes
					// and deeper offsets, such as 210 by 234 at y -120 for level 1.
					case 2://矛
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 210;
							mTexture.height = 234;
							mTexture.transform.localPosition = new Vector3(20f,-120f,0f);
							break;
						case 2:
							mTexture.width = 158;
							mTexture.height = 178;
							mTexture.transform.localPosition = new Vector3(20f,-100f,0f);
							break;
						case 3:
							mTexture.width = 162;
							mTexture.height = 176;
							mTexture.transform.localPosition = new Vector3(20f,-75f,0f);
							break;
						case 4:
							mTexture.width = 176;
							mTexture.height = 208;
							mTexture.transform.localPosition = new Vector3(0f,-105f,0f);
							break;
						case 5:
							mTexture.width = 183;
							mTexture.height = 183;
							mTexture.transform.localPosition = new Vector3(0f,-100f,0f);
							break;
						case 6:
							mTexture.width = 176;
							mTexture.height = 182;
							mTexture.transform.localPosition = new Vector3(0f,-95f,0f);
							break;
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					}
				}
				else if(mDic["type"] > 199 && mDic["type"] < 300)//棍
				{
					switch(mDic["type"]%100)
					{
					case 0://长棍
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 150;
							mTexture.height = 180;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 2:
							mTexture.width = 172;
							mTexture.height = 188;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 3:
							mTexture.width = 192;
							mTexture.height = 182;
							mTexture.transform.localPosition = new Vector3(-2f,-70f,0f);
							break;
						case 4:
							mTexture.width = 171;
							mTexture.height = 187;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 5:
							mTexture.width = 221;
							mTexture.height = 203;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 6:
							mTexture.width = 231;
							mTexture.height = 184;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					case 1://短棍
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 162;
							mTexture.height = 178;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 2:
							mTexture.width = 166;
							mTexture.height = 178;
							mTexture.transform.localPosition = new Vector3(-2f,-75f,0f);
							break;
						case 3:
							mTexture.width = 176;
							mTexture.height = 172;
							mTexture.transform.localPosition = new Vector3(-2f,-70f,0f);
							break;
						case 4:
							mTexture.width = 171;
							mTexture.height = 187;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 5:
							mTexture.width = 221;
							mTexture.height = 203;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 6:
							mTexture.width = 187;
							mTexture.height = 183;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					// Level 6 here is 135 by 147, the smallest non-default size in the method. Its
					// x offset is 10, the same as levels 2, 3 and 5.
					case 2://枪
						switch(mDic["level"])
						{
						case 1:
							mTexture.width = 198;
							mTexture.height = 180;
							mTexture.transform.localPosition = new Vector3(0f,-80f,0f);
							break;
						case 2:
							mTexture.width = 162;
							mTexture.height = 186;
							mTexture.transform.localPosition = new Vector3(10f,-90f,0f);
							break;
						case 3:
							mTexture.width = 148;
							mTexture.height = 160;
							mTexture.transform.localPosition = new Vector3(10f,-80f,0f);
							break;
						case 4:
							mTexture.width = 159;
							mTexture.height = 163;
							mTexture.transform.localPosition = new Vector3(20f,-80f,0f);
							break;
						case 5:
							mTexture.width = 180;
							mTexture.height = 181;
							mTexture.transform.localPosition = new Vector3(10f,-95f,0f);
							break;
						case 6:
							mTexture.width = 135;
							mTexture.height = 147;
							mTexture.transform.localPosition = new Vector3(10f,-80f,0f);
							break;
						default:
							mTexture.width = 100;
							mTexture.height = 100;
							mTexture.transform.localPosition = new Vector3(0f,0f,0f);
							break;
						}
						break;
					}
				}
			}			
		}
	}
	
}
