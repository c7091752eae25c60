// Stands in for the world display's minimap: it keeps the activity counts and prints the icon moves it is asked for.
using System.Collections.Generic;
using UnityEngine;

public class LittleMap : MonoBehaviour
{
    /// <summary>
    /// Activity count per window id.
    /// </summary>
    public static Dictionary<int, int> mActivityNum = new Dictionary<int, int>();

    public void SetIconPos()
    {
        System.Console.WriteLine("minimap: icons placed");
    }
}
