/*
 * Fixed label list; each entry also serves as that item's PlayerPrefs key.
 */
using UnityEngine;

public class PushContexts
{
    public static string[] contexts = { "世界BOSS", "武林争霸", "双倍烤火", "激情泡点", "天降宝箱"
                                        , "公会副本", "皇城争霸", "阵营战", "上线提醒" };

}
