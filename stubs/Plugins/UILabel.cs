// Stands in for NGUI's UILabel: keeps its text and style values; no text is laid out or drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Outline }
    public enum Crispness { Never, OnDesktop }

    public string text = "";
    public int fontSize = 16;
    public Effect effectStyle = Effect.None;
    public UIFont bitmapFont;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;

    // Links are found from the rendered glyphs, which the stand-in does not have.
    public string GetUrlAtPosition(Vector3 worldPos) { return null; }

    public void UpdateNGUIText() { }
}
