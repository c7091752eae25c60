/// <summary>
/// The parameter of AFUIManager.Open("afmenu", ...): the menu page to show, and what the page gets.
/// The sender and the frame style change nothing in this menu shell.
/// </summary>
public class FullShieldWindowMsg
{
    public string menu;
    public object param;

    public FullShieldWindowMsg(string menu)
    {
        this.menu = menu;
    }

    public FullShieldWindowMsg(string menu, object sender, object param, string style = null)
    {
        this.menu = menu;
        this.param = param;
    }
}
