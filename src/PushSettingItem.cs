/*
 * One on/off row. The label set by SetParam is also the PlayerPrefs key where each switch stores 1
 * or 0, and clicking the switch that is already showing does nothing.
 */
using UnityEngine;

public class PushSettingItem : MonoBehaviour
{
	public GameObject ONObj;
	public GameObject OFFObj;
	public UILabel context;
	public void SetParam(string context)
    {
        this.context.text = context;
    }

    public void ON_Click()
    {
        if (!ONObj.gameObject.activeSelf)
        {
            ONObj.SetActive(true);
            OFFObj.SetActive(false);
            PlayerPrefs.SetInt(context.text, 1);
        }
    }

    public void OFF_Click()
    {
        if (!OFFObj.gameObject.activeSelf)
        {
            OFFObj.SetActive(true);
            ONObj.SetActive(false);
            PlayerPrefs.SetInt(context.text, 0);
        }
    }
}
