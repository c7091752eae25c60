using UnityEngine;

/// <summary>
/// The auto-fight page of the settings window. Its options belong to the world part, outside this
/// client; the page keeps no state of its own, so BackSetting, called when the window goes to the
/// UI tab, has nothing to put back.
/// </summary>
public class HookPanel : MonoBehaviour
{
    public void BackSetting()
    {
    }
}
