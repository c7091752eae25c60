using System.Collections;
using LitJson;

/// <summary>
/// The login screen's JSON helper that the panels share.
/// </summary>
public class LoginController
{
    /// <summary>
    /// True when the object holds the key; for an array, when one of its elements holds it.
    /// </summary>
    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        if (data == null)
        {
            return false;
        }
        if (data.IsObject)
        {
            return ((IDictionary)data).Contains(key);
        }
        if (data.IsArray)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (JsonDataContainsKey(data[i], key))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
