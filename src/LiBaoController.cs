using UnityEngine;

/// <summary>
/// The gift-pack page the activity window shows for the gift-pack buttons; one prefab for all
/// packs, told which pack by the button's label.
/// </summary>
public class LiBaoController : MonoBehaviour
{
    public UILabel mTitle;

    public void Requestor(FullShieldWindowMsg msg)
    {
        mTitle.text = msg.menu;
    }
}
