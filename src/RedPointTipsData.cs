/*
 * Tracks which UI functions show a red-point marker, with a level per function id: AddRedPoint
 * sets 2, DownRedPoint2To1 lowers a module's children from 2 to 1, and RemoveRedPoint sets 0.
 * Names map to ids where a module is a multiple of 100 and its entries sit at +10 through +90, so
 * checking a module also checks its children. AddRedPoint, RemoveRedPoint and
 * ClearCharacterRedPoint always send UPDATE_RED_POINT_TIP, and the downgrade sends it for each
 * entry it lowers. A separate character flag is raised by AddRedPoint and lowered by
 * DownRedPoint2To1 or ClearCharacterRedPoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalvaNo;

public class RedPointTipsData
{
    /// <summary>
    /// Filled once at class load; names not in it are ignored by DownRedPoint2To1 and
    /// CheckRedPoint.
    /// </summary>
    private static Dictionary<String, int> functionToId;

    /// <summary>
    /// CheckRedPoint passes when the level stored here is at least the level asked for.
    /// </summary>
    private static Dictionary<int, int> redPointOpenDic;
    private static bool redPointCharacter;

    /// <summary>
    /// Module keys take ids that are multiples of 100, and each entry takes its module id plus 10
    /// to 90 in steps of 10, the range DownRedPoint2To1Impl and CheckChildRedPoint scan. A
    /// duplicate name here would throw ArgumentException when the class loads.
    /// </summary>
    static RedPointTipsData()
    {
        Dictionary<string, int> tmpDic = new Dictionary<string, int>();
        tmpDic.Add("角色Module",         0);
        tmpDic.Add("属性",              10);
        tmpDic.Add("元神",              20);
        tmpDic.Add("勋章",              30);
        tmpDic.Add("背包",              40);
        tmpDic.Add("技能Module",       100);
        tmpDic.Add("技能",             110);
        tmpDic.Add("快捷设置",         120);
        tmpDic.Add("翅膀Module",       200);
        tmpDic.Add("翅膀升阶",         210);
        tmpDic.Add("坐骑Module",       300);
        tmpDic.Add("坐骑",             310);
        tmpDic.Add("坐骑培养",         320);
        tmpDic.Add("坐骑进阶",         330);
        tmpDic.Add("坐骑幻形",         340);
        tmpDic.Add("锻造Module",       400);
        tmpDic.Add("强化",             410);
        tmpDic.Add("剥离",             420);
        tmpDic.Add("镶嵌",             430);
        tmpDic.Add("洗炼",             440);
        tmpDic.Add("合成",             450);
        tmpDic.Add("社交Module",       500);
        tmpDic.Add("好友",             510);
        tmpDic.Add("黑名单",           520);
        tmpDic.Add("仇人",             530);
        tmpDic.Add("邮件",             540);
        tmpDic.Add("公会Module",       600);
        tmpDic.Add("我的公会",         610);
        tmpDic.Add("成员列表",         620);
        tmpDic.Add("申请列表",         630);
        tmpDic.Add("公会列表",         640);
        tmpDic.Add("排行Module",       700);
        tmpDic.Add("战力榜",           710);
        tmpDic.Add("群英榜",           720);
        tmpDic.Add("战神榜",           730);
        tmpDic.Add("法神榜",           740);
        tmpDic.Add("道尊榜",           750);
        tmpDic.Add("通天榜",           760);
        tmpDic.Add("设置Module",       800);
        tmpDic.Add("基础设置",         810);
        tmpDic.Add("性能设置",         820);
        tmpDic.Add("挂机设置",         830);
        tmpDic.Add("神炉Module",       900);
        tmpDic.Add("血符",             910);
        tmpDic.Add("护盾",             920);
        tmpDic.Add("暗器",             930);
        tmpDic.Add("魂珠",             940);
        functionToId = tmpDic;

        redPointOpenDic = new Dictionary<int, int>();
        redPointCharacter = false;
    }

    /// <summary>
    /// Accepts any int id, named or not, and also raises the character flag.
    /// </summary>
    public static void AddRedPoint(int id)
    {
        if (redPointOpenDic.ContainsKey(id))
        {
            redPointOpenDic[id] = 2;
        }
        else
        {
            redPointOpenDic.Add(id, 2);
        }
        redPointCharacter = true;
        MsgDispatch.SendMsg(LocalMsgType.UPDATE_RED_POINT_TIP, null);
    }
    /// <summary>
    /// An id never added stays absent rather than being stored as 0; the update message is sent
    /// either way.
    /// </summary>
    public static void RemoveRedPoint(int id)
    {
        if (redPointOpenDic.ContainsKey(id))
        {
            redPointOpenDic[id] = 0;
        }
        MsgDispatch.SendMsg(LocalMsgType.UPDATE_RED_POINT_TIP, null);
    }
    /// <summary>
    /// Only a module name, whose id divides by 100, lowers its children; any known name clears the
    /// character flag, and no message is sent for that flag change.
    /// </summary>
    public static void DownRedPoint2To1(String functionName)
    {
        if (functionToId.ContainsKey(functionName))
        {
            int id = functionToId[functionName];
            if (id % 100 == 0)
            {
                DownRedPoint2To1Impl(id);
            }
            redPointCharacter = false;
        }
    }

    /// <summary>
    /// Scans id+10 to id+90; e.g. for 400 it visits 410, 420 and so on up to 490, turning each
    /// level 2 into 1. The module's own entry is left unchanged.
    /// </summary>
    private static void DownRedPoint2To1Impl(int id)
    {
        for (int i = id + 10; i < id + 100; i += 10)
        {
            if (redPointOpenDic.ContainsKey(i))
            {
                int level = redPointOpenDic[i];
                if (level == 2)
                {
                    redPointOpenDic[i] = 1;
                    MsgDispatch.SendMsg(LocalMsgType.UPDATE_RED_POINT_TIP, null);
                }
            }
        }
    }

    public static void ClearCharacterRedPoint()
    {
        redPointCharacter = false;
        MsgDispatch.SendMsg(LocalMsgType.UPDATE_RED_POINT_TIP, null);
    }
    public static bool HasCharacterRedPoint()
    {
        return redPointCharacter;
    }
    /// <summary>
    /// Unknown names return false without touching the level dictionary.
    /// </summary>
    public static bool CheckRedPoint(String functionName, int level)
    {
        if (functionToId.ContainsKey(functionName))
        {
            int id = functionToId[functionName];
            return CheckRedPoint(id, level);
        }
        return false;
    }

    /// <summary>
    /// Empties the levels but leaves redPointCharacter as it was.
    /// </summary>
    public static void Clear()
    {
        redPointOpenDic.Clear();
    }

    /// <summary>
    /// A module id asks its children first, so after AddRedPoint(410) a check on 400 at level 2 is
    /// true; once the downgrade sets 410 to 1, level 2 fails and level 1 passes. Ids not yet stored
    /// are added with 0, so a check at level 0 is always true.
    /// </summary>
    private static bool CheckRedPoint(int id, int level)
    {
        if (id % 100 == 0 && CheckChildRedPoint(id, level))
        {
            return true;
        }
        if (!redPointOpenDic.ContainsKey(id))
        {
            redPointOpenDic.Add(id, 0);
        }
        int now = redPointOpenDic[id];
        return now >= level;
    }

    /// <summary>
    /// Child ids never divide by 100, so the nested CheckRedPoint calls go no deeper; the first
    /// child at or above the level ends the scan.
    /// </summary>
    private static bool CheckChildRedPoint(int id, int level)
    {
        for (int i = id + 10; i < id + 100; i += 10)
        {
            if (CheckRedPoint(i, level))
            {
                return true;
            }
        }
        return false;
    }
}
