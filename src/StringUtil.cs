using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's texts by id, from the text table (Resources Data/Language: {"id": "text"}); a text may
/// hold {0}-style places for its arguments.
/// </summary>
public class StringUtil
{
    private static Dictionary<string, string> texts;

    public static string GetLanguage(int id, object[] args)
    {
        if (texts == null)
        {
            TextAsset ta = Resources.Load("Data/Language", typeof(TextAsset)) as TextAsset;
            texts = JsonMapper.ToObject<Dictionary<string, string>>(ta.text);
        }
        string text;
        if (!texts.TryGetValue(id.ToString(), out text))
            return string.Empty;
        return args == null || args.Length == 0 ? text : string.Format(text, args);
    }
}
