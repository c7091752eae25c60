using InterMsg;
using UnityEngine;

/// <summary>
/// The picture part of an equipment cell: icon, stack count, "+N" upgrade, quality glow, lock mark
/// and the power title against the worn item (AuctionEquipmentState; -1 shows none).
/// </summary>
public class EquipSpr : MonoBehaviour
{
    public UITexture TheTexture;
    public UILabel TheLabel;
    public UILabel UpgradeLabel;
    public UISprite Effect;
    public UISprite Title;
    public GameObject LockSign;

    public InterItem it;
    public bool Binding;

    // Sprite of each title, by AuctionEquipmentState value.
    static readonly string[] Titles = { "unfit", "better", "equal", "worse" };

    bool mOpenEffect;
    string mEffectColor = string.Empty;

    public bool OpenEffect
    {
        get { return mOpenEffect; }
        set { mOpenEffect = value; ShowEffect(); }
    }

    public string EffectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value ?? string.Empty; ShowEffect(); }
    }

    public void SetUpgradeCount(int count)
    {
        UpgradeLabel.text = count > 0 ? "+" + count : string.Empty;
    }

    public void SetEquipItemLockStatus(bool locked)
    {
        LockSign.SetActive(locked);
    }

    public void EquipTitleInit(int state)
    {
        bool show = state >= 0 && state < Titles.Length;
        Title.gameObject.SetActive(show);
        if (show)
            Title.spriteName = Titles[state];
    }

    void ShowEffect()
    {
        EquipUtil.AddItemEffect(Effect, mOpenEffect ? mEffectColor : string.Empty);
    }
}
