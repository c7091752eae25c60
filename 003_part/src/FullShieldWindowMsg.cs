/// <summary>
/// The parameter of AFUIManager.Open("afmenu", ...): the menu page to show, and what the page gets.
/// </summary>
public class FullShieldWindowMsg
{
    public string menu;
    public object sender;
    public object param;
    public string style;

    public FullShieldWindowMsg(string menu)
    {
        this.menu = menu;
    }

    public FullShieldWindowMsg(string menu, object sender, object param, string style = null)
    {
        this.menu = menu;
        this.sender = sender;
        this.param = param;
        this.style = style;
    }
}
