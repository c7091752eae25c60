/*
 * Displays one item icon. Init stores an id and hands it to PreItem.AutoSetData, while LoadDone
 * turns returned bytes into a material for itemTexture and clears the loading indicator. The
 * presence of that texture gates both OnClick and StartItemEffect, which chooses an effect color
 * from quality and shows or hides the effect sprite.
 */
using ZalvaNo;
using InterMsg;
using UnityEngine;

public class ShenLuItem : MonoBehaviour {
    public RewardItem PreItem;
    public int itemId;
    public UITexture itemTexture;
    public GameObject frame;
    public string iconHead;
    public GameObject loading;
    private string str;
    public Shader Item_Shader;
    public UISprite ItemEffect;
    private bool OpenEffect;
    private int quality;
    private string ImageFormat = ".png";
    private string EffectColor = string.Empty;

    /// <summary>
    /// The loading indicator starts hidden. LoadDone hides it again once a texture has loaded.
    /// </summary>
    private void Awake() {
        loading.SetActive(false);
    }

    public void Init(int i) {
        itemId = i;
        SetIcon();        
    }

    /// <summary>
    /// Clicks are ignored until a texture is present, so the frame cannot be shown over an empty
    /// icon.
    /// </summary>
    public void OnClick() {
        if (itemTexture.mainTexture == null) {
            return;
        }
        frame.SetActive(true);
    }

    public void SetIcon() {
        PreItem.AutoSetData(itemId, string.Empty);
    }

    private void LoadDone(object retValue, object param) {
        byte[] bytes = (byte[])retValue;
        // A null byte array leaves the current texture and loading indicator as they are.
        if (bytes == null) {
            return;
        }
        Texture2D temp = Global.byte2texture(bytes);
        if (temp != null) {
            // A new material built with Item_Shader replaces itemTexture's material, and the
            // widget is resized to the texture's pixel size.
            Material newMat = new Material(Item_Shader);
            newMat.mainTexture = temp;
            itemTexture.material = newMat;
            itemTexture.MakePixelPerfect();
        }
        if (itemTexture.mainTexture != null) {
            loading.SetActive(false);
        }
    }
    private void StartItemEffect() {
        // With no texture, the effect gets an empty color and quality is never read.
        if (itemTexture.mainTexture == null) {
            EquipUtil.AddItemEffect(ItemEffect, string.Empty);
            return;
        }
        EffectColor = EquipUtil.GetEffectColor(quality);
        ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
        OpenEffect = true;
        // OpenEffect was just set true, so showing the sprite depends only on the sprite, its
        // atlas and a non-empty color.
        if (OpenEffect == true && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty) {
            if (ItemEffect.gameObject.activeSelf == false) {
                ItemEffect.gameObject.SetActive(true);
            }
            EquipUtil.AddItemEffect(ItemEffect, EffectColor);
            // Resets the tint when alpha falls outside 0.98..1.02.
            if (ItemEffect.color.a < 0.98f || ItemEffect.color.a > 1.02f) {
                ItemEffect.color = Color.white;
            }
        }
        // When the atlas or color is missing, the effect sprite is hidden instead.
        if (OpenEffect == false || ItemEffect.atlas == null || EffectColor == string.Empty) {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf == true) {
                ItemEffect.gameObject.SetActive(false);
            }
        }
    }
}
