/*
 * Fills one star entry from "sprite_name_count": picture sprite, name label and how many stars are
 * lit.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipObtainWayStarItem : MonoBehaviour {

    public UISprite spritePicture;
    public List<UISprite> starList;
    public UILabel labelName;

    public void Init(string content) {
        string[] values = content.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        ShowPicture(values[0]);
        ShowName(values[1]);
        ShowStar(int.Parse(values[2]));
    }

    private void ShowPicture(string spriteName) {
        spritePicture.spriteName = spriteName;
    }

    private void ShowName(string name) {
        labelName.text = name;
    }

    /// <summary>
    /// With 5 star sprites and number 3, the first three get "xingL" and the last two "xingH".
    /// </summary>
    private void ShowStar(int number) {
        for (int i = 0; i < starList.Count; i++) {
            starList[i].spriteName = (i < number) ? "xingL" : "xingH";
        }
    }
}
