using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The feature level table: feature name to the level it opens at (100 and more: rebirth count x 100).
/// </summary>
public class DisplayGround
{
    public static Dictionary<string, int> FunctionLevel = LoadFunctionLevel();

    static Dictionary<string, int> LoadFunctionLevel()
    {
        TextAsset ta = Resources.Load("Data/FunctionLevel", typeof(TextAsset)) as TextAsset;
        if (ta == null)
            return null;
        return JsonMapper.ToObject<Dictionary<string, int>>(ta.text);
    }
}
