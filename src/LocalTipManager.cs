/*
 * Keeps the counts behind badge objects. Init derives each daily tip's state from dates saved per
 * character in PlayerPrefs. Registered LocalTipBase objects are held by ID in m_tipHeap and
 * receive GetState through UpdateTipObject. GetState merges local state with LittleMap activity
 * counts and adds child states for parents. Tapping a tip zeroes its state, saves today's date for
 * daily tips, and refreshes the tip and its parent.
 */
using InterMsg;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalTipManager
{
    private static LocalTipManager m_instance;
    /// <summary>
    /// Created on first access; the constructor looks up the "UI" scene object, so that object must
    /// exist by then.
    /// </summary>
    public static LocalTipManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new LocalTipManager();
            }
            return m_instance;
        }
    }

    static int[] DAILY_TIP_LIST = new int[] { 119, 121, 136, 149, 153, 159 };
    static int[] TIMELY_TIP_LIST = new int[0];

    /// <summary>
    /// A parent's GetState adds the states of the children listed here to its own.
    /// </summary>
    static Dictionary<int, List<int>> m_parent2Children = new Dictionary<int, List<int>>()
    {
        {10001,new List<int>(){119,121,136,149,153,159}}
    };

    private UIMsgReceive _uiMsgRec;

    private LocalTipManager()
    {
        _uiMsgRec = GameObject.Find("UI").GetComponent<UIMsgReceive>();
    }

    Dictionary<int, int> m_tip2State_daily = new Dictionary<int, int>();
    Dictionary<int, int> m_tip2State_timely = new Dictionary<int, int>();

    Dictionary<int, LocalTipBase> m_tipHeap = new Dictionary<int, LocalTipBase>();

    /// <summary>
    /// Call once the main character is loaded, since its name is part of each PlayerPrefs key. Both
    /// dictionaries are cleared first because Add throws on a repeated key.
    /// </summary>
    public void Init()
    {
        m_tip2State_daily.Clear();
        m_tip2State_timely.Clear();

        DateTime now = DateTime.Now;

        //初始化日常Tips状态
        for (int i = 0; i < DAILY_TIP_LIST.Length; i++)
        {
            string dailyName = DAILY_TIP_LIST[i] + Global.mInterClient.mMainCharacter.mName;
            DateTime defaultDate = DateTime.MinValue;
            // A tip never tapped reads back DateTime.MinValue's date, which is before today, so it
            // starts at 1.
            string dateString = PlayerPrefs.GetString(dailyName, defaultDate.ToShortDateString());
            DateTime lastDate = DateTime.Parse(dateString);
            // Only the dates are compared. A tip tapped earlier today stays 0, and from the next
            // day it is 1 again.
            if (lastDate.Date < now.Date)
            {
                m_tip2State_daily.Add(DAILY_TIP_LIST[i], 1);
            }
            else
            {
                m_tip2State_daily.Add(DAILY_TIP_LIST[i], 0);
            }
        }

        for (int i = 0; i < TIMELY_TIP_LIST.Length; i++)
        {
            m_tip2State_timely.Add(TIMELY_TIP_LIST[i], 1);
        }
    }

    /// <summary>
    /// Enumerates a copy of the keys, so the dictionary can change during the updates without
    /// breaking the loop.
    /// </summary>
    public void RefreshAll()
    {
        // Every registered badge, those with an activity count among them.
        foreach (int id in new List<int>(m_tipHeap.Keys))
        {
            UpdateTipObject(id);
        }
    }

    public void Refresh(int id)
    {
        // The parent is refreshed first. For example, tapping 119 updates 10001, then 119.
        if (GetParent(id) != -1)
        {
            Refresh(GetParent(id));
        }

        UpdateTipObject(id);
    }

    public void RegisterObject(int id, LocalTipBase tip)
    {
        if (id != -1 && tip != null)
        {
            tip.ID = id;

            // A later registration for the same ID replaces the earlier object.
            if (m_tipHeap.ContainsKey(id))
            {
                m_tipHeap[id] = tip;
            }
            else
            {
                m_tipHeap.Add(id, tip);
            }
            tip.SetController(this);
        }
    }

    public void Remove(LocalTipBase tip)
    {
        if (tip != null)
        {
            if (m_tipHeap.ContainsKey(tip.ID))
            {
                m_tipHeap.Remove(tip.ID);
            }
            else
            {
                Debug.LogError("Removing a null tip");
            }
        }
    }

    public void OnTappedTip(int id)
    {
        var date = DateTime.Now;

        if (m_tipHeap.ContainsKey(id))
        {
            // Saving today's date under the ID plus the character name keeps this daily tip at 0
            // after a later Init until the date changes. Timely state is only reset in memory.
            if (m_tip2State_daily.ContainsKey(id) && m_tip2State_daily[id] > 0)
            {
                PlayerPrefs.SetString(id + Global.mInterClient.mMainCharacter.mName, date.ToShortDateString());

                m_tip2State_daily[id] = 0;
            }

            if (m_tip2State_timely.ContainsKey(id) && m_tip2State_timely[id] > 0)
            {
                m_tip2State_timely[id] = 0;
            }

            Refresh(id);
        }
    }

    private void UpdateTipObject(int id)
    {
        int state = 0;

        if (m_tipHeap.ContainsKey(id) && m_tipHeap[id] != null)
        {
            state = GetState(id);
            m_tipHeap[id].UpdateState(state);
        }
    }

    public int GetState(int id)
    {
        List<int> data = new List<int>();
        int value = 0;

        var enableWindows = Global.mInterClient.mEnable_Window;
        // Without the key, data stays empty, so the tip's own value is 0 and only children can add
        // to it.
        if (enableWindows.ContainsKey("windownid"))
        {
            data = enableWindows["windownid"] as List<int>;
        }

        if (data.Contains(id))
        {
            if (LittleMap.mActivityNum.ContainsKey(id))
            {
                if (m_tip2State_daily.ContainsKey(id))
                    value = m_tip2State_daily[id] > LittleMap.mActivityNum[id] ? m_tip2State_daily[id] : LittleMap.mActivityNum[id];
                else if (m_tip2State_timely.ContainsKey(id))
                    value = m_tip2State_timely[id] > LittleMap.mActivityNum[id] ? m_tip2State_timely[id] : LittleMap.mActivityNum[id];
                else
                    value = LittleMap.mActivityNum[id];
            }
            else if (m_tip2State_daily.ContainsKey(id))
            {
                value = m_tip2State_daily[id];
            }
            else if (m_tip2State_timely.ContainsKey(id))
            {
                value = m_tip2State_timely[id];
            }
        }

        // Recurses into children. For example, if 10001 has no value of its own, 119 at 1 and 121
        // with activity count 2 make 10001 total 3.
        if (m_parent2Children.ContainsKey(id))
        {
            for (int i = 0; i < m_parent2Children[id].Count; i++)
            {
                value += GetState(m_parent2Children[id][i]);
            }
        }
        
        return value;
    }

    /// <summary>
    /// Returns the first parent whose child list contains the ID, or -1.
    /// </summary>
    private int GetParent(int id)
    {
        foreach (KeyValuePair<int, List<int>> kp in m_parent2Children)
        {
            for (int i = 0; i < kp.Value.Count; i++)
            {
                if (kp.Value[i] == id)
                {
                    return kp.Key;
                }
            }
        }

        return -1;
    }

    private bool HasChild(int id)
    {
        return m_parent2Children.ContainsKey(id);
    }

    /// <summary>
    /// Both getters return the live dictionaries, so callers see and can change the manager's
    /// state.
    /// </summary>
    public Dictionary<int, int> GetDaily()
    {
        return m_tip2State_daily;
    }

    public Dictionary<int, int> GetTimely()
    {
        return m_tip2State_timely;
    }
}
