/*
 * Shows a timed-activity button with a countdown while the current server time falls inside a
 * window of one of the loaded schedule entries, and sends that entry's message when the button is
 * clicked. Awake starts two coroutines. Each compares a server version number with one kept in
 * PlayerPrefs, refreshes a cached schedule file when the server's is newer, then loads the cached
 * or bundled copy into the shared mObjs list. InitStart may be called before or after those loads;
 * once mObjs has entries it schedules CheckServerTime every 60 seconds. Each check picks the first
 * suitable entry, builds HDTS_MSG and restarts the one-second SetTimeCountLabel countdown, while
 * ClearClose stops both timers and hides the button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalvaNo;
using InterMsg;
using System;
using System.IO;
using System.Runtime.InteropServices;
using LitJson;

public class HDTSController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static HDTSController Instance;
    public UIMsgReceive _UIMsgReceive;
    public LittleMap _LittleMap;
    public GameObject HDTSButton;
    public UILabel TimeCountLabel;

    /// <summary>
    /// Server time as a local DateTime, recomputed at the start of each CheckServerTime and read by
    /// SetCountMin, so SetCountMin must only run after that refresh.
    /// </summary>
    private DateTime SystemNow;
    /// <summary>
    /// Message for the active entry; empty means no entry is active, and HDTSButton_Click then
    /// sends nothing.
    /// </summary>
    private string HDTS_MSG = string.Empty;
    /// <summary>
    /// Seconds left on the displayed countdown, set from CountMin * 60 and decremented once per
    /// SetTimeCountLabel call.
    /// </summary>
    private int mTime = 0;
    /// <summary>
    /// Whole minutes left in the active window, 0 meaning none found; SetCountMin only ever assigns
    /// a positive value, so CheckServerTime zeroes it before each scan.
    /// </summary>
    private int CountMin = 0;

    /// <summary>
    /// Level required by the active entry; 0 when the entry's level text is missing or not a
    /// number.
    /// </summary>
    private int NeededLevel = 0;

    /// <summary>
    /// One schedule entry as raw strings read from JSON by loadActivityXml or loadBossXml; any key
    /// missing from the JSON leaves its field null.
    /// </summary>
    private struct TaskActivityParam
    {
        public string Type;
        /// <summary>
        /// Must split on '_' into at least three parts to be usable; parts 0, 1, 2 and, when there
        /// are five or more, part 4 go into HDTS_MSG.
        /// </summary>
        public string GoPos;
        public string Level;
        public string Drop;
        public string Desp;

        public string HDTSID;
        /// <summary>
        /// Either one window "HHMM-HHMM" or several joined by '/', e.g. "1200-1300/1930-2100".
        /// </summary>
        public string HDTSTime;
    }

    /// <summary>
    /// Filled by both loaders in whichever order they finish and not cleared after Awake, so when
    /// two entries' windows overlap, which one CheckServerTime picks depends on that order.
    /// </summary>
    private List<TaskActivityParam> mObjs = new List<TaskActivityParam>();
    /// <summary>
    /// Set by InitStart so that a schedule finishing its load afterwards calls InitStart itself.
    /// </summary>
    private bool mStartWanted = false;

    void Awake()
    {
        Instance = this;
        mObjs.Clear();

        // The two loads run as independent coroutines; either may finish first.
        StartCoroutine("GetActivityVersion");
        StartCoroutine("GetBossVersion");
    }

    public void InitStart()
    {
        // Nothing is scheduled until at least one entry has loaded; a schedule that loads later
        // starts it then. The CancelInvoke first means calling this again restarts the minute check
        // and the automatic click instead of adding a second one.
        mStartWanted = true;
        if (mObjs.Count > 0)
        {
            CancelInvoke("CheckServerTime");
            CancelInvoke("HDTSButton_Click");
            InvokeRepeating("CheckServerTime", 0f, 60f);
            // Half a second later, so the first CheckServerTime, queued with zero delay, has run
            // and filled HDTS_MSG before this click.
            Invoke("HDTSButton_Click", 0.5f);
        }
    }

    /// <summary>
    /// Stops the countdown and the minute check and hides the button. mStartWanted stays set, so a
    /// schedule load finishing later, or another InitStart, starts the checks again.
    /// </summary>
    public void ClearClose()
    {
        CancelInvoke("SetTimeCountLabel");
        CancelInvoke("CheckServerTime");

        mTime = 0;
        CountMin = 0;
        HDTS_MSG = string.Empty;

        TimeCountLabel.text = string.Empty;
        HDTSButton.SetActive(false);
    }

    /// <summary>
    /// Repeats the level and message checks CheckServerTime uses before showing the button, so an
    /// automatic or late click sends nothing when no eligible entry is active. HDTS.HDTSSeed is set
    /// to -1 before the message goes out.
    /// </summary>
    public void HDTSButton_Click()
    {
        if (CountMin > 0)
        {
            if (Global.mInterClient.mMainCharacter.mLevel >= NeededLevel || Global.mInterClient.mMainCharacter.mRebornLevel > 0)
            {
                if (!string.IsNullOrEmpty(HDTS_MSG))
                {
                    HDTS.HDTSSeed = -1;
                    MsgDispatch.SendMsg((int)NetMsgType.NMT_HDTSACTIVITY, HDTS_MSG);
                }
            }
        }
    }

    /// <summary>
    /// Runs every minute; if the client or main character is not ready it returns before touching
    /// anything, leaving any previous countdown running.
    /// </summary>
    private void CheckServerTime()
    {
        if(Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return;
        }

        // Stopped first so the InvokeRepeating below never stacks a second countdown on the
        // previous minute's one.
        CancelInvoke("SetTimeCountLabel");

        CountMin = 0;
        HDTS_MSG = string.Empty;
        
        Int64 dt = System.DateTime.Now.ToUniversalTime().Ticks;
        // Whole seconds of UTC ticks elapsed since Global.LoginTime (10,000,000 ticks per second,
        // truncated) plus the character's mLoadtime, e.g. 90.7 seconds after login with mLoadtime
        // 1000000 gives 1000090.
        Int64 serverSeconds = (dt - Global.LoginTime) / 10000000 + Global.mInterClient.mMainCharacter.mLoadtime;

        SystemNow = StampToDateTime(serverSeconds.ToString());

        Global.AFDebug("TimeNow: "+SystemNow.Hour+":"+ SystemNow.Minute);

        NeededLevel = 0;

        // Entries are tried in list order. The CountMin == 0 test turns every entry after a match
        // into a no-op, because the break in the '/' branch leaves only the inner loop.
        foreach (TaskActivityParam a in mObjs)
        {
            if (!string.IsNullOrEmpty(a.HDTSTime) && CountMin == 0)
            {
                if (a.HDTSTime.Contains("/"))
                {
                    // Each '/'-separated window is tried in turn, and the first one containing now
                    // sets CountMin, NeededLevel and HDTS_MSG; parts without a '-' are skipped.
                    string[] sStr = a.HDTSTime.Split(new char[] { '/' });
                    for (int i = 0; i < sStr.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(sStr[i]) && sStr[i].Contains("-") && sStr[i].Split(new char[]{'-'}).Length > 1)
                        {
                            SetCountMin(sStr[i].Split(new char[] { '-' })[0], sStr[i].Split(new char[] { '-' })[1]);

                            if(CountMin > 0)
                            {
                                // Strips "Lv." and spaces before parsing, so "Lv. 40" gives 40; a
                                // failed parse sets NeededLevel to 0, which every character meets.
                                int.TryParse((a.Level ?? string.Empty).Replace("Lv.", string.Empty).Replace(" ", string.Empty), out NeededLevel);

                                // With fewer than three '_' parts HDTS_MSG stays empty, so the
                                // window still counts as found and ends the scan, but no button is
                                // shown.
                                if(!string.IsNullOrEmpty(a.GoPos) && a.GoPos.Contains("_") && a.GoPos.Split(new char[]{'_'}).Length > 2)
                                {
                                    // Layout id#p0#p1#p2#p4#desp#local:id.png#drop?||Local_Msg,
                                    // with p4 replaced by "none" when GoPos has three or four
                                    // parts; part 3 is never sent. E.g. ID "7" with GoPos
                                    // "5_100_200" begins "7#5#100#200#none#".
                                    if(a.GoPos.Split(new char[]{'_'}).Length > 4)
                                    		HDTS_MSG = a.HDTSID + "#" + a.GoPos.Split(new char[]{'_'})[0] + "#" + a.GoPos.Split(new char[]{'_'})[1] + "#" + a.GoPos.Split(new char[]{'_'})[2] + "#" + a.GoPos.Split(new char[]{'_'})[4] + "#" + a.Desp + "#local:" + a.HDTSID + ".png#" + a.Drop + "?||Local_Msg";
                                    else
                                            HDTS_MSG = a.HDTSID + "#" + a.GoPos.Split(new char[]{'_'})[0] + "#" + a.GoPos.Split(new char[]{'_'})[1] + "#" + a.GoPos.Split(new char[]{'_'})[2] + "#none#" + a.Desp + "#local:" + a.HDTSID + ".png#"	 + a.Drop + "?||Local_Msg";
                                }
                                break;
                            }
                        }
                    }
                }
                else if(a.HDTSTime.Contains("-") && a.HDTSTime.Split(new char[]{'-'}).Length > 1)
                {
                    SetCountMin(a.HDTSTime.Split(new char[] { '-' })[0], a.HDTSTime.Split(new char[] { '-' })[1]);

                    if (CountMin > 0)
                    {
                        int.TryParse((a.Level ?? string.Empty).Replace("Lv.", string.Empty).Replace(" ", string.Empty), out NeededLevel);

                        if (!string.IsNullOrEmpty(a.GoPos) && a.GoPos.Contains("_") && a.GoPos.Split(new char[] { '_' }).Length > 2)
                        {
                            if (a.GoPos.Split(new char[] { '_' }).Length > 4)
                                HDTS_MSG = a.HDTSID + "#" + a.GoPos.Split(new char[] { '_' })[0] + "#" + a.GoPos.Split(new char[] { '_' })[1] + "#" + a.GoPos.Split(new char[] { '_' })[2] + "#" + a.GoPos.Split(new char[] { '_' })[4] + "#" + a.Desp + "#local:" + a.HDTSID + ".png#" + a.Drop + "?||Local_Msg";
                            else
                                HDTS_MSG = a.HDTSID + "#" + a.GoPos.Split(new char[] { '_' })[0] + "#" + a.GoPos.Split(new char[] { '_' })[1] + "#" + a.GoPos.Split(new char[] { '_' })[2] + "#none#" + a.Desp + "#local:" + a.HDTSID + ".png#" + a.Drop + "?||Local_Msg";

                            // Entry "3" is kept only while mWarState is 1 and DisplayMap.HCorZYZ
                            // is 200, entry "19" only while HCorZYZ is 201; otherwise the match is
                            // undone and the scan moves on. These checks apply only to
                            // single-window entries with a usable GoPos.
                            if (a.HDTSID == "3")
                            {
                                if (Global.mInterClient == null || Global.mInterClient.mWarState != 1 || DisplayMap.HCorZYZ != 200)
                                {
                                    HDTS_MSG = string.Empty;
                                    CountMin = 0;
                                    continue;
                                }
                            }
                            else if (a.HDTSID == "19" && DisplayMap.HCorZYZ != 201)
                            {
                                HDTS_MSG = string.Empty;
                                CountMin = 0;
                                continue;
                            }
                        }
                        break;
                    }
                }
            }
        }

        // The button shows only for a found window, a character at least NeededLevel or with any
        // rebirth, and a non-empty message; SetIconPos runs only when the button's visibility
        // actually changes.
        if (CountMin > 0)
        {
            if (Global.mInterClient.mMainCharacter.mLevel >= NeededLevel || Global.mInterClient.mMainCharacter.mRebornLevel > 0)
            {
                if (!string.IsNullOrEmpty(HDTS_MSG))
                {
                    if (!HDTSButton.activeSelf)
                    {
                        HDTSButton.SetActive(true);
                        _LittleMap.SetIconPos();
                    }

                    // CountMin is whole minutes, so seconds already gone in the current minute are
                    // not subtracted; the next minute check rebuilds the countdown anyway. E.g.
                    // CountMin 45 gives 2700 and a first label of "45:00".
                    mTime = CountMin * 60;
                    InvokeRepeating("SetTimeCountLabel", 0f, 1f);
                    return;
                }
            }
        }

        // No eligible entry: clear the label and hide the button.
        TimeCountLabel.text = string.Empty;
        if (HDTSButton.activeSelf)
        {
            HDTSButton.SetActive(false);
            _LittleMap.SetIconPos();
        }
    }

    /// <summary>
    /// Called every second: shows mTime as mm:ss, each part padded to two digits, then decrements
    /// it; minutes above 99 print in full. E.g. 605 shows "10:05" and 59 shows "00:59". At 0 it
    /// cancels itself and hides the button, covering a window that ends between minute checks.
    /// </summary>
    void SetTimeCountLabel()
    {
        #region
        if (mTime > 0)
        {
            int min = mTime / 60;
            int sec = mTime % 60;

            string msec = string.Empty;
            if (min <= 0)
            {
                msec = "00";
            }
            else if (min < 10)
            {
                msec = "0" + min.ToString();
            }
            else
            {
                msec = min.ToString();
            }


            string ssec = string.Empty;
            if (sec <= 0)
            {
                ssec = "00";
            }
            else if (sec < 10)
            {
                ssec = "0" + sec.ToString();
            }
            else
            {
                ssec = sec.ToString();
            }

            TimeCountLabel.text = msec + ":" + ssec;

            mTime--;
        }
        else
        {
            mTime = 0;
            CancelInvoke("SetTimeCountLabel");
            TimeCountLabel.text = string.Empty;
            if (HDTSButton.activeSelf)
            {
                HDTSButton.SetActive(false);
                _LittleMap.SetIconPos();
            }
        }
        #endregion
    }

    /// <summary>
    /// Both times are "HHMM". CountMin is set only when the current time is inside the window, from
    /// its start minute up to, not including, its end minute; otherwise it is left unchanged. A window whose end is not after its start, including
    /// one crossing midnight, is ignored. Example: "1930-2100" at 20:15 gives (21-20)*60 - 15 + 0 =
    /// 45.
    /// </summary>
    void SetCountMin(string starttime, string endtime)
    {
        // Shorter strings would make Substring throw, so they leave CountMin unchanged.
        if(starttime.Length < 4 || endtime.Length < 4)
        {
            return;
        }

        int startHour = 0;
        // Hours are the first two characters and minutes everything after them, so "0930" is 9 and
        // 30; text that fails to parse counts as 0.
        int.TryParse(starttime.Substring(0, 2), out startHour);
        int startMin = 0;
        int.TryParse(starttime.Substring(2), out startMin);
        int endHour = 0;
        int.TryParse(endtime.Substring(0, 2), out endHour);
        int endMin = 0;
        int.TryParse(endtime.Substring(2), out endMin);

        if(endHour < startHour || (endHour == startHour && endMin <= startMin))
        {
            return;
        }

        // Four cases by hour: start and end in the same hour, now in the start hour (minute must
        // be at least startMin), now in the end hour (minute must be below endMin), or an hour
        // strictly between. E.g. "1830-2015" gives 15 - 5 = 10 at 20:05 and (20-19)*60 - 40 + 15 =
        // 35 at 19:40.
        if (SystemNow.Hour >= startHour && SystemNow.Hour <= endHour)
        {
            if (endHour == startHour)
            {
                if (SystemNow.Hour == startHour && SystemNow.Minute >= startMin && SystemNow.Minute < endMin)
                    CountMin = endMin - SystemNow.Minute;
            }
            else if (SystemNow.Hour == startHour)
            {
                if (SystemNow.Minute >= startMin)
                    CountMin = (endHour - SystemNow.Hour) * 60 - SystemNow.Minute + endMin;
            }
            else if (SystemNow.Hour == endHour)
            {
                if (SystemNow.Minute < endMin)
                    CountMin = endMin - SystemNow.Minute;
            }
            else
                CountMin = (endHour - SystemNow.Hour) * 60 - SystemNow.Minute + endMin;
        }
    }

    /// <summary>
    /// Appending seven zeros turns seconds into ticks (10,000,000 per second). These are added to
    /// the epoch start as converted by the device time zone, so the result and the hours
    /// SetCountMin compares against are device-local.
    /// </summary>
    System.DateTime StampToDateTime(string timeStamp)
    {
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dateTimeStart.Add(toNow);
    }

    /// <summary>
    /// Downloads the schedule only when the server's version number is greater than the stored one
    /// (PlayerPrefs default 4). The stored version changes only after the file is written, so a
    /// failed download is retried on the next start. GetActivityData runs on every path, errors
    /// included, so a cached or bundled schedule still loads.
    /// </summary>
    IEnumerator GetActivityVersion()
    {
        WWW getVersion = new WWW("http://"+ Global.GetBestIP() + "/asset/csby/data/xml/TesewanfaXml/activityversion.inf");
        yield return getVersion;

        if (getVersion.error != null)
        {
            Global.AFDebug(getVersion.error);
        }
        else
        {
            string tempData = getVersion.text;

            int newVersion = 0;
            int oldVersion = PlayerPrefs.GetInt("ActivityVersion", 4);

            if (int.TryParse(tempData, out newVersion))
            {
                string xmlPath = InterSource.StaticData.SavePath + "/cache/data/xml/TesewanfaXml/";

                if (newVersion > oldVersion)
                {
                    Directory.CreateDirectory(xmlPath);

                    //HDTS
                    WWW rchd = new WWW("http://" + Global.GetBestIP() + "/asset/csby/data/xml/TesewanfaXml/rchd.xml");
                    yield return rchd;

                    if (rchd.error != null)
                    {
                        Global.AFDebug(rchd.error);
                    }
                    else
                    {
                        Global.WriteBytes(InterSource.StaticData.SavePath + "/cache/data/xml/TesewanfaXml/rchd.xml", rchd.bytes);
                        PlayerPrefs.SetInt("ActivityVersion", newVersion);
                    }
                }
            }
        }

        GetActivityData();
    }

    /// <summary>
    /// Same flow as GetActivityVersion for the boss schedule, with its own PlayerPrefs key
    /// defaulting to 10.
    /// </summary>
    IEnumerator GetBossVersion()
    {
        WWW getVersion = new WWW("http://" + Global.GetBestIP() + "/asset/csby/data/xml/BossXml/version.inf");
        yield return getVersion;

        if (getVersion.error != null)
        {
            Global.AFDebug(getVersion.error);
        }
        else
        {
            string tempData = getVersion.text;

            int newVersion = 0;
            int oldVersion = PlayerPrefs.GetInt("BossVersion", 10);

            if (int.TryParse(tempData, out newVersion))
            {
                string xmlPath = InterSource.StaticData.SavePath + "/cache/data/xml/BossXml/";

                if (newVersion > oldVersion)
                {
                    Directory.CreateDirectory(xmlPath);

                    WWW boss = new WWW("http://" + Global.GetBestIP() + "/asset/csby/data/xml/BossXml/boss.xml");
                    yield return boss;

                    if (boss.error != null)
                    {
                        Global.AFDebug(boss.error);
                    }
                    else
                    {
                        Global.WriteBytes(InterSource.StaticData.SavePath + "/cache/data/xml/BossXml/boss.xml", boss.bytes);
                        PlayerPrefs.SetInt("BossVersion", newVersion);
                    }
                }
            }
        }

        GetBossData();
    }

    private void GetActivityData()
    {
        string HDTSPath = InterSource.StaticData.SavePath + "/cache/data/xml/TesewanfaXml/rchd.xml";

        if (File.Exists(HDTSPath))
        {
            HDTSPath = "file://" + HDTSPath;
        }
        else
        {
            HDTSPath = Global.ASSERT_PATH + HDTSPath.Substring((HDTSPath.LastIndexOf("TesewanfaXml/")));
        }

        StartCoroutine(loadActivityXml(HDTSPath));
    }

    private void GetBossData()
    {
        string bossPath = InterSource.StaticData.SavePath + "/cache/data/xml/BossXml/boss.xml";
        if (File.Exists(bossPath))
        {
            bossPath = "file://" + bossPath;
        }
        else
        {
            bossPath = Global.ASSERT_PATH + bossPath.Substring(bossPath.LastIndexOf("BossXml/"));
        }
        StartCoroutine(loadBossXml(bossPath));
    }

    /// <summary>
    /// Parses the file as a JSON array despite its .xml name, one entry per element. A value that
    /// cannot be cast to string throws, ending the loop and keeping the entries already added.
    /// InitStart is re-run at the end if requested earlier, because it schedules nothing while
    /// mObjs is empty.
    /// </summary>
    IEnumerator loadActivityXml(string Path)
    {
        WWW getData = new WWW(Path);
        yield return getData;

        if (getData.error != null)
        {
            Global.AFDebug(getData.error);
        }
        else
        {
            if (!string.IsNullOrEmpty(getData.text))
            {
                #region
                try
                {
                    JsonData jsons = JsonMapper.ToObject(getData.text);

                    if (jsons != null)
                    {
                        for (int i = 0; i < jsons.Count; i++)
                        {
                            JsonData json = jsons[i];

                            TaskActivityParam mObj = new TaskActivityParam();
                            mObj.Type = "定时活动";

                            //id
                            if (LoginController.JsonDataContainsKey(json, "hdtsid"))
                            {
                                mObj.HDTSID = (string)json["hdtsid"];
                            }

                            //time
                            if (LoginController.JsonDataContainsKey(json, "hdtstime"))
                            {
                                mObj.HDTSTime = (string)json["hdtstime"];
                            }

                            //position
                            if (LoginController.JsonDataContainsKey(json, "position"))
                            {
                                mObj.GoPos = (string)json["position"];
                            }

                            //level
                            if (LoginController.JsonDataContainsKey(json, "level"))
                            {
                                mObj.Level = (string)json["level"];
                            }

                            //drop
                            if (LoginController.JsonDataContainsKey(json, "reward"))
                            {
                                mObj.Drop = (string)json["reward"];
                            }

                            //desp
                            if (LoginController.JsonDataContainsKey(json, "desp"))
                            {
                                mObj.Desp = (string)json["desp"];
                            }
                            
                            mObjs.Add(mObj);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }
                #endregion
            }
        }

        if (mStartWanted)
        {
            InitStart();
        }
    }

    /// <summary>
    /// Like loadActivityXml, but elements without "hdtsid" are skipped and the other keys differ
    /// (gopos1, hdtslevel, drop, hdtsdesp).
    /// </summary>
    IEnumerator loadBossXml(string Path)
    {
        WWW getData = new WWW(Path);
        yield return getData;

        if (getData.error != null)
        {
            Global.AFDebug(getData.error);
        }
        else
        {
            if (!string.IsNullOrEmpty(getData.text))
            {
                #region
                try
                {
                    JsonData jsons = JsonMapper.ToObject(getData.text);

                    if (jsons != null)
                    {
                        for (int i = 0; i < jsons.Count; i++)
                        {
                            JsonData json = jsons[i];

                            if (LoginController.JsonDataContainsKey(json, "hdtsid"))
                            {
                                TaskActivityParam mObj = new TaskActivityParam();
                                mObj.Type = "世界BOSS";

                                mObj.HDTSID = (string)json["hdtsid"];

                                //time
                                if (LoginController.JsonDataContainsKey(json, "hdtstime"))
                                {
                                    mObj.HDTSTime = (string)json["hdtstime"];
                                }

                                //position
                                if (LoginController.JsonDataContainsKey(json, "gopos1"))
                                {
                                    mObj.GoPos = (string)json["gopos1"];
                                }

                                //level
                                if (LoginController.JsonDataContainsKey(json, "hdtslevel"))
                                {
                                    mObj.Level = (string)json["hdtslevel"];
                                }

                                //drop
                                if (LoginController.JsonDataContainsKey(json, "drop"))
                                {
                                    mObj.Drop = (string)json["drop"];
                                }

                                //desp
                                if (LoginController.JsonDataContainsKey(json, "hdtsdesp"))
                                {
                                    mObj.Desp = (string)json["hdtsdesp"];
                                }

                                mObjs.Add(mObj);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }
                #endregion
            }
        }

        if (mStartWanted)
        {
            InitStart();
        }
    }
}
