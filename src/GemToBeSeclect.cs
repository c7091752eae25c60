/*
 * Shows one selectable gem cell in the gem popup: a name tinted by quality, a count, an icon
 * loaded asynchronously and a quality effect. Init sets the type ID, and its setter looks up the
 * item definition and requests the icon bytes. LoadDone turns those bytes into a material, and
 * Update hides the loading spinner once that material exists and refreshes the effect every frame.
 * A click passes the type ID back to the owning GemsPopup.
 */
using UnityEngine;
using InterMsg;
using ZalvaNo;
using System;

public class GemToBeSeclect : MonoBehaviour {
    /// <summary>
    /// Shared by all instances and fetched by the first one to start.
    /// </summary>
    public static UIMsgReceive _UIreceiver;

    void Start() {
        if (_UIreceiver == null) {
            _UIreceiver = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        Effect.atlas = _UIreceiver.Res_ItemEffect;
    }

    public GemsPopup GemsPanel;
    private int gemTypeID;
    private string EffectColor = "";
    public UITexture texture;
    public UISprite Loading;
    public UISprite Effect;
    public UILabel mname;
    public Shader shader;
    private int num;
    public UILabel NumLabel;
    public int GemTypeID {
        get {
            return gemTypeID;
        }
        set {
            // The lookup and icon load run only when the ID changes, so repeating the current
            // value, including 0 on a fresh instance, skips them.
            if (gemTypeID != value) {
                gemTypeID = value;
                InterItemDef typeData = Global.mInterClient.mItemDesp2[value];
                Effect.gameObject.SetActive(true);
                EffectColor = EquipUtil.GetEffectColor(typeData.mQuality);
                // Qualities 1 to 5 each get a fixed name color; any other value shows white.
                switch (typeData.mQuality) {
                    case 1: mname.color = new Color(0f, 0.694117647f, 1);
                        break;
                    case 2: mname.color = new Color(0.945098039f, 0f, 1);
                        break;
                    case 3: mname.color = new Color(1, 0.9803921569f, 0f);
                        break;
                    case 4: mname.color = new Color(1, 0.5176470588f, 0f);
                        break;
                    case 5: mname.color = new Color(1, 0f, 0f);
                        break;
                    default: mname.color = Color.white;
                        break;
                }
                string sName = typeData.mName;
                mname.text = sName.Replace("宝石", "");
                string id = ToolsID2String.tran(Global.mInterClient.mItemDesp2[value].mIconID);
                string path = "data/i/" + id + ".png";
                // Loading is asynchronous, and LoadDone receives the bytes later.
                Global.netload.LoadData(path, LoadDone, null, false);
            }
            // The spinner tween lasts 100000 seconds and turns 100000 × 800 degrees, which is 800
            // degrees per second; it runs until a material is present.
            if (texture.material == null) {
                Loading.gameObject.SetActive(true);
                float LoadingSpeed = 800f;
                TweenRotation tr = UITweener.Begin<TweenRotation>(Loading.gameObject, 100000);
                tr.from = Vector3.zero;
                tr.to = new Vector3(0, 0, 100000 * LoadingSpeed);
            }
            else
            {
                Loading.gameObject.SetActive(false);
            }
        }
    }

    private void LoadDone(object retValue, object param) {
        byte[] byValue = (byte[])(retValue);
        // If the bytes are null or do not decode, no material is set and the spinner keeps
        // turning.
        if (byValue != null) {
            Texture2D tex = Global.byte2texture(byValue);
            if (tex != null) {
                Material mat = new Material(shader);
                mat.mainTexture = tex;
                texture.material = mat;
                tex = null;
                mat = null;
            }
            byValue = null;
        }
    }

    public int Num {
        get {
            return num;
        }
        set {
            num = value;
            NumLabel.text = Convert.ToString(num);
        }
    }

    public void Init(int HoleIndex, int GemTypeID, int num) {
        this.GemTypeID = GemTypeID;
        this.Num = num;
    }

    void Update() {
        // Hides the spinner once LoadDone has assigned the material.
        if (texture.material != null) {
            Loading.gameObject.SetActive(false);
        }
        StartItemEffect();
    }


    public void BeClick() {
        GemsPanel.SelectGem(GemTypeID);
    }

    private void StartItemEffect() {
        // Runs the effect only when an atlas is set and the quality produced an effect color.
        if (Effect != null && Effect.atlas != null && EffectColor != "") {
            if (Effect.gameObject.activeSelf == false) {
                Effect.gameObject.SetActive(true);
            }
            EquipUtil.AddItemEffect(Effect, EffectColor);
            // Resets the tint when alpha falls outside 0.98..1.02.
            if (Effect.color.a < 0.98f || Effect.color.a > 1.02f) {
                Effect.color = Color.white;
            }
        }

        if (Effect.atlas == null || EffectColor == "") {
            if (Effect != null) {
                if (Effect.gameObject.activeSelf) {
                    Effect.gameObject.SetActive(false);
                }
            }
        }
    }
}
