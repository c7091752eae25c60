// Stands in for NGUI's UIWidget: keeps the size, depth, colour and alpha the game sets; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    public bool autoResizeBoxCollider;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public Texture mainTexture;
    public Material material;

    public void MakePixelPerfect() { }

    public void ResizeCollider() { }
}
