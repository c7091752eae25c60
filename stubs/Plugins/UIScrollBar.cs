// Stands in for the game's modified NGUI UIScrollBar: a progress bar with a bar size and two change flags.
public class UIScrollBar : UIProgressBar
{
    public float barSize = 1f;
    public bool Karl_IsChange;
    public bool Velvovan_IsChange;
}
