/// <summary>
/// What the confirm window (PubConfirmWindow, message 32879) shows, and the answer's receiver:
/// clickbutton(true) for the enter button, clickbutton(false) for the close button.
/// </summary>
public class ConfirmWindowParam
{
    public string windowTitle;
    public string text;
    public string enterTitle;
    public string closeTitle;
    public System.Action<bool> clickbutton;
}
