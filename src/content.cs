/*
 * Getnameandpos holds a name, state and position. BullebtinPrefab is one notice list entry: type
 * "21" shows the title text, type "22" shows a banner image read from a disk cache or downloaded,
 * with a spinner until it arrives. Update animates the spinner and the detail label's arrows, and
 * a detail click sends ShowDetail_Click with the stored notice to the object given to SetData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class Getnameandpos
{
    public string name = string.Empty;
    public string state = string.Empty;
    public float xpos;
    public float ypos;
}

public class BullebtinPrefab : MonoBehaviour
{
    #region Attribute

    public UILabel mName;
    public UILabel CheckLabel;
    public UITexture mTexture;
    public UITexture BG;
    public Transform LoadingRound;
    private GameObject mTarget;
    private BullentinData mData;
    private int ArrowCount;
    private float CheckLabelChangeTime;
    private float ArrowCountTime = 0.3f;
    private bool ShowLoading = true;
    private float LoadingTime;
    #endregion

    #region Life

    void Update()
    {
        if (ShowLoading == true)
        {
            if (LoadingRound.gameObject.activeSelf == false)
            {
                LoadingRound.gameObject.SetActive(true);
            }

            // Dividing by timeScale keeps the spinner and arrow speed independent of game
            // slow-down; while the game is paused (timeScale 0) they wait.
            if (Time.timeScale > 0)
                LoadingTime += Time.deltaTime / Time.timeScale;
            // At most one 8 degree step per frame, so at 60 frames per second (about 0.0167
            // seconds each) it turns every frame.
            if (LoadingTime >= 0.01f)
            {
                LoadingTime = 0;
                LoadingRound.Rotate(new Vector3(0, 0, -8));
            }
        }

        if (Time.timeScale > 0)
            CheckLabelChangeTime += Time.deltaTime / Time.timeScale;
        // The detail label cycles through 0 to 3 arrow marks every ArrowCountTime seconds, always,
        // whatever the entry type.
        if (CheckLabelChangeTime >= ArrowCountTime)
        {
            CheckLabelChangeTime = 0;
            switch (ArrowCount)
            {
                case 0:
                    CheckLabel.text = "查看详情";
                    break;
                case 1:
                    CheckLabel.text = "查看详情 >";
                    break;
                case 2:
                    CheckLabel.text = "查看详情 >>";
                    break;
                case 3:
                    CheckLabel.text = "查看详情 >>>";
                    break;
            }

            ArrowCount++;
            if (ArrowCount > 3)
                ArrowCount = 0;
        }
    }

    #endregion

    #region Other

    /// <summary>
    /// Returns without storing anything when obj is inactive in the hierarchy, so a later detail
    /// click sends nothing. Each type enables its own click collider and shows only its own display
    /// group.
    /// </summary>
    public void SetData(GameObject obj, BullentinData data)
    {
        if (!obj.activeInHierarchy) return;

        mTarget = obj;
        mData = data;
        switch (data.Type)
        {
            case "21":
                CheckLabel.GetComponent<BoxCollider>().enabled = true;
                mName.transform.parent.gameObject.SetActive(true);
                mTexture.transform.parent.gameObject.SetActive(false);
                mName.text = TipStringHander(data.title);
                break;
            case "22":
                mTexture.GetComponent<BoxCollider>().enabled = true;
                mName.transform.parent.gameObject.SetActive(false);
                mTexture.transform.parent.gameObject.SetActive(true);
                ShowLoading = true;
                if (this.gameObject.activeInHierarchy == true)
                {
                    // Started by name, so that StopCoroutine by name ends an earlier SetTexture.
                    StopCoroutine("SetTexture");
                    StartCoroutine("SetTexture", data.textureUrl);
                }
                break;
        }
    }

    /// <summary>
    /// Passes the notice back to the controller by message name.
    /// </summary>
    public void CheckDetail_Click()
    {
        if (mTarget != null && mData != null)
        {
            mTarget.SendMessage("ShowDetail_Click", mData);
        }
    }

    /// <summary>
    /// The cache file name is the URL's last segment. After MakePixelPerfect the image is clipped
    /// to at most 866 by 164. A failed download is only logged, leaving the spinner running.
    /// </summary>
    IEnumerator SetTexture(string url)
    {
        string localpath = Global.APP_Path + "/cache/data/notice/" + GetFileName(url);
        if (File.Exists(localpath))
        {
            mTexture.mainTexture = Global.byte2texture(Global.ReadBytes(localpath));
            mTexture.MakePixelPerfect();

            #region CutIt
            if (mTexture.width > 866)
            {
                mTexture.width = 866;
            }
            if (mTexture.height > 164)
            {
                mTexture.height = 164;
            }
            #endregion

            ShowLoading = false;
            LoadingRound.gameObject.SetActive(false);
        }
        else
        {
            WWW getData = new WWW(url);
            yield return getData;
            if (getData.error != null)
            {
                Debug.Log(getData.error);
            }
            else
            {
                mTexture.mainTexture = Global.byte2texture(getData.bytes);
                mTexture.MakePixelPerfect();

                #region CutIt
                if (mTexture.width > 866)
                {
                    mTexture.width = 866;
                }
                if (mTexture.height > 164)
                {
                    mTexture.height = 164;
                }
                #endregion

                ShowLoading = false;
                LoadingRound.gameObject.SetActive(false);
                Global.WriteBytes(localpath, getData.bytes);
            }
        }

    }

    /// <summary>
    /// Turns "Y-MM-DD time" into "M.D" with one leading zero dropped from each, e.g. month "03" and
    /// day "07" give "3.7"; input without a space or '-' is returned as is.
    /// </summary>
    private string GetShortTime(string time)
    {
        if (!string.IsNullOrEmpty(time) && time.Contains(" "))
        {
            string day = time.Split(' ')[0];
            if (day.Contains("-"))
            {
                string month = day.Split('-')[1];
                if (month.Substring(0, 1) == "0")
                {
                    month = month.Substring(1);
                }
                string dayt = day.Split('-')[2];
                if (dayt.Substring(0, 1) == "0")
                {
                    dayt = dayt.Substring(1);
                }
                time = month + "." + dayt;
            }
        }

        return time;
    }

    private string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("[br]", "\n");
        }
        return desp;
    }

    /// <summary>
    /// Text after the last '/', e.g. "a/b.png" gives "b.png"; empty when there is no '/'.
    /// </summary>
    private string GetFileName(string path)
    {
        string[] str = path.Split('/');
        int i = str.Length;
        if (i > 1)
        {
            return str[i - 1];
        }

        return string.Empty;
    }

    #endregion

    #region OtherLogic

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    #endregion
}
