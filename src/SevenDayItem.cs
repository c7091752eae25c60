using UnityEngine;

/// <summary>
/// One reward or item cell: icon, count, quality glow and a loading spinner until the icon is in.
/// A click sends ClickFunction (set on the prefab) with this object to the target given to init.
/// </summary>
public class SevenDayItem : MonoBehaviour
{
    public UILabel Num;
    public UILabel Name;
    public UILabel UpGradeCount;
    public UISprite ItemBG;
    public UISprite Tips;
    public UISprite ItemEffect;
    public UITexture ItemTex;
    public GameObject Loading;
    public GameObject DianJiLabel;
    public string ClickFunction = "Selected_Click";

    public int TypeID;
    public int Pos = int.MaxValue;
    public bool OpenEffect;
    public bool StartLoading;
    public int mEffectID;
    public string EffectColor = string.Empty;

    private GameObject mTarget;

    public void init(GameObject target)
    {
        mTarget = target;
    }

    public void init(GameObject target, int pos)
    {
        mTarget = target;
        Pos = pos;
    }

    void Update()
    {
        if (!StartLoading)
            return;
        if (ItemTex.mainTexture == null && ItemTex.material == null)
        {
            if (Loading != null)
                Loading.transform.Rotate(new Vector3(0, 0, -6));
            return;
        }
        // The icon is in: the spinner goes and the glow of the quality comes.
        StartLoading = false;
        if (Loading != null)
            Loading.SetActive(false);
        if (ItemEffect != null)
            ItemEffect.spriteName = OpenEffect ? EffectColor : string.Empty;
    }

    void OnClick()
    {
        if (mTarget != null)
            mTarget.SendMessage(ClickFunction, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
