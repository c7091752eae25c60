// Stands in for NGUI's UIInput: keeps the typed value, shows it on its label and runs onChange when it is set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public bool selectAllTextOnFocus = true;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null) label.text = mValue;
            EventDelegate.Execute(onChange);
        }
    }
}
