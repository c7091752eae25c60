using UnityEngine;

/// <summary>
/// The game's link and task text parser on the "Game" object.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;

    void Awake()
    {
        mInstance = this;
    }
}
