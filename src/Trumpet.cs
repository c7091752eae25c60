using UnityEngine;

/// <summary>
/// The horn banner: shows the latest horn message (name and text) for a while.
/// </summary>
public class Trumpet : MonoBehaviour
{
    public UILabel label;
    public float showTime = 10f;

    public void Init(string name, string msg, bool isVip)
    {
        this.label.text = (isVip ? "[ff9900][VIP][-]" : string.Empty) + name + msg;
        this.gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", this.showTime);
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
