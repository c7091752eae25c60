// Stands in for NGUI's UIInput: keeps the typed value and shows it on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public bool selectAllTextOnFocus = true;

    private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null) label.text = mValue;
        }
    }
}
