/*
 * Defines the integer tab ids used as SettingPanelController.mState, and a radio-style toggle.
 * Enabled toggles sit in one shared static list. Set and clicks switch this toggle on, switch off
 * others in the same non-zero group and then run onChange, while toggleValue only sets the value
 * and fade.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingState
{
	public const int HOOK = 0; //挂机设定
	public const int UI = 1; //UI设定
	public const int PERFORMANCE = 2; //性能优化
    public const int PUSH = 3; //推送设置
}
	

public class SettingsToggle : UIWidgetContainer
{
	public int group = 0;
	public bool startsActive = false;
	public UIWidget activeSprite = null;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool value = false;

	void OnEnable () { list.Add( this ); }

	void OnDisable () { list.Remove( this ); }

	void Start ()
	{
		activeSprite.alpha = startsActive ? 1f : 0f;

		if (startsActive)
			value = true;
	}

	public void toggleValue( bool val )
	{
		value = val;
		SetHander(false);
	}

	public void Set( bool val )
	{
		value = val;
		SetHander(true);
	}

	public bool Get() { return value; }

	void OnClick()
	{
		// An already-on toggle ignores clicks, so grouped toggles turn off only through another
		// member.
		if (value)
			return;
		Set( true );
	}

	private void SetHander( bool changeAll = false )
	{
		if (value)
		{
			TweenAlpha.Begin(activeSprite.gameObject, 0.15f, 1f);
		}
		else
		{
			TweenAlpha.Begin(activeSprite.gameObject, 0.15f, 0f);
		}

		if (changeAll)
		{

			for (int i = 0; i < list.size; ++i)
			{
				SettingsToggle cb = list[i];

				// Group 0 means ungrouped, and such toggles are never switched off here.
				if ((cb.group == 0 || cb.group != group) || cb == this)
               			continue;

				cb.toggleValue( false );
				
			}
			if (EventDelegate.IsValid(onChange))
				EventDelegate.Execute(onChange);
		}
	}

	public static BetterList<SettingsToggle> list = new BetterList<SettingsToggle>();
	
}
