/*
 * At Start, gives every non-null sprite in the inspector list the atlas loaded from Resources at
 * AfMenu/AfMenu; null entries are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class PublicAtlaSet : MonoBehaviour 
{
    public List<UISprite> sprites = new List<UISprite>();

    void Start () 
    {
        for (int i = 0; i < sprites.Count; i++ )
        {
            UISprite sprte = sprites[i];
            if (sprte != null)
            {
                sprte.atlas = Resources.Load("AfMenu/AfMenu", typeof(UIAtlas)) as UIAtlas;
            }
        }
    }
}
