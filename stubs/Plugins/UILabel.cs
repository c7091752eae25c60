// Stands in for NGUI's UILabel: keeps its text and style values; nothing is drawn. Links are found from a plain layout:
// the text without its markup, each character fontSize wide and high, from the top-left corner at the label's position,
// wrapped at its width.
using System.Collections.Generic;
using System.Text.RegularExpressions;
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

    static readonly Regex Markup = new Regex(@"\[(url=[^\]]*|/url|[0-9a-fA-F]{6}|-|/?[bius]|/?sub|/?sup|/?c)\]");

    struct Glyph
    {
        public char c;
        public int column, line;
        public string url;
    }

    /// <summary>The shown characters with their places and the link each stands in.</summary>
    List<Glyph> Layout()
    {
        List<Glyph> glyphs = new List<Glyph>();
        int perLine = System.Math.Max(1, width / System.Math.Max(1, fontSize));
        int column = 0, line = 0, i = 0;
        string url = null;
        while (i < text.Length)
        {
            Match tag = Markup.Match(text, i);
            if (tag.Success && tag.Index == i)
            {
                string t = tag.Groups[1].Value;
                if (t.StartsWith("url=")) url = t.Substring(4);
                else if (t == "/url") url = null;
                i += tag.Length;
                continue;
            }
            if (text[i] == '\n' || column == perLine) { line++; column = 0; }
            if (text[i] != '\n') glyphs.Add(new Glyph { c = text[i], column = column++, line = line, url = url });
            i++;
        }
        return glyphs;
    }

    public string GetUrlAtPosition(Vector3 worldPos)
    {
        Vector3 p = transform.position;
        int column = (int)System.Math.Floor((worldPos.x - p.x) / fontSize), line = (int)System.Math.Floor((p.y - worldPos.y) / fontSize);
        foreach (Glyph g in Layout())
            if (g.column == column && g.line == line) return g.url;
        return null;
    }

    /// <summary>Host: the world point in the middle of the first character of a shown text, or null when the label does not show it.</summary>
    public Vector3? PointOf(string shown)
    {
        List<Glyph> glyphs = Layout();
        int at = new string(glyphs.ConvertAll(g => g.c).ToArray()).IndexOf(shown, System.StringComparison.Ordinal);
        if (at < 0) return null;
        Vector3 p = transform.position;
        return new Vector3(p.x + (glyphs[at].column + 0.5f) * fontSize, p.y - (glyphs[at].line + 0.5f) * fontSize, p.z);
    }

    public void UpdateNGUIText() { }
}
