// Stands in for NGUI's UIPanel: keeps the clip region, offset, softness and depth; clips nothing.
using UnityEngine;

public class UIPanel : UIRect
{
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;
    public Vector2 clipSoftness;
    public int depth;
}
