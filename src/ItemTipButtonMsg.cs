using UnityEngine;

/// <summary>
/// A button of the item tip. ItemTipPanel.InitButton hands it the callback of its name; a click
/// runs it and closes the tip.
/// </summary>
public class ItemTipButtonMsg : MonoBehaviour
{
    public delegate void ClickCallBack();

    public ClickCallBack mCallBack;

    void OnClick()
    {
        ClickCallBack callBack = mCallBack;
        ItemTipPanel.Instance.Close();
        if (callBack != null)
            callBack();
    }
}
