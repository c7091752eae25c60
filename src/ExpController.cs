/*
 * Animates an experience bar and percent label toward the main character's experience ratio.
 * Message 16147 triggers UpdateExperience, which turns mExperience / mExperienceNext into a whole
 * percent. AutoGoTarget then runs the AddExp coroutine, which steps one percent per frame and
 * wraps past 100 back to 0. isGrowing, nowExp and targetInt are shared by these steps, and a UI
 * size change rescales the bar's width.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ZalvaNo;
using InterMsg;
public class ExpController : MonoBehaviour
{
    public Transform leftAnchor;
    public Transform rightAnchor;
    public Transform expTransform;
    public UILabel tip;
    private bool isGrowing = false;
    private int nowExp = 0;
    private int targetInt = 0;


    // Use this for initialization
    void Awake()
    {
        MsgDispatch.AddListener(LocalMsgType.CHANGE_UI_SIZE, this.AdjustScreen);
        MsgDispatch.AddListener(16147, this.UpdateExperience);
    }

    // The engine stops the rise when the object is hidden; it goes on when shown again.
    void OnEnable()
    {
        if (isGrowing)
        {
            StartCoroutine(AddExp());
        }
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(LocalMsgType.CHANGE_UI_SIZE, this.AdjustScreen);
        MsgDispatch.RemoveListener(16147, this.UpdateExperience);
    }

    private void AdjustScreen(object param)
    {
        float anchor_width = rightAnchor.localPosition.x - leftAnchor.localPosition.x;
        // Width is relative to 1280 units between the anchors: anchors at -480 and 480 give a
        // scale of 0.75.
        float xScale = anchor_width / 1280f;

        base.transform.localScale = new Vector3(xScale, 1, 1);
    }

    private void UpdateExperience(object param = null)
    {
        // A zero mExperienceNext returns before the division.
        if (Global.mInterClient.mMainCharacter.mExperienceNext == 0) return;
        float expValue = (float)Global.mInterClient.mMainCharacter.mExperience / (float)Global.mInterClient.mMainCharacter.mExperienceNext;
        if (expValue > 1) expValue = 1;
        AutoGoTarget(expValue);
    }

    private void AutoGoTarget(float target)
    {
        // Truncates: a ratio of 0.257 becomes 25.
        targetInt = (int)(target * 100);
        if (targetInt == nowExp)
        {
            ChangeExpPer(targetInt);
            return;
        }

        // The running coroutine rereads targetInt on each step, so storing the new target is
        // enough.
        if (isGrowing)
        {
            return;
        }

        isGrowing = true;

        // If the object is inactive, isGrowing stays true with no coroutine running, and OnEnable
        // starts the rise when it is shown again.
        if (base.gameObject.activeInHierarchy)
        {
            StartCoroutine(AddExp());
        }
    }


    IEnumerator AddExp()
    {

        while (nowExp != targetInt)
        {
            nowExp = nowExp + 1;
            ChangeExpPer(nowExp);
            // A target below the current value runs up past 100, resets to 0 and climbs again:
            // from 90 to a target of 20 it goes up to 100, then 0, then 1 to 20.
            if (nowExp > 100)
            {
                nowExp = 0;
                ChangeExpPer(0);
            }
            yield return 1;
        }

        isGrowing = false;
    }

    private void ChangeExpPer(int percent)
    {
        TransformUtil.SetScaleX(expTransform, (float)percent / 100);
        tip.text = percent.ToString() + "%";
    }

}
