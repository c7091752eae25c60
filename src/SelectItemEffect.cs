/*
 * Animates a selection highlight by cycling the sprite frames 0001 to 0004 every 0.2 s of game
 * time, using the atlas that Awake takes from Global.uiMsgReceive.
 */
using UnityEngine;

public class SelectItemEffect : MonoBehaviour
{
    float mTime = 0;
    int SelectedState = 1;
    public UISprite SelectedEffect;

    void Awake()
    {
        SelectedEffect.atlas = Global.uiMsgReceive.SelectedEffect;
    }

    void Update()
    {
        // Without an atlas the animation waits and the timer does not advance.
        if (SelectedEffect.atlas != null)
        {
            mTime += Time.deltaTime;
            if (mTime >= 0.2f)
            {
                mTime = 0;
                SelectedState++;
                if (SelectedState > 4)
                {
                    SelectedState = 1;
                }
                SelectedEffect.spriteName = "000" + SelectedState.ToString();
            }
        }
    }
}
