/// <summary>
/// Turns an item's icon id into the file name of its icon under data/i/.
/// </summary>
public static class ToolsID2String
{
    public static string tran(int iconId)
    {
        return iconId.ToString();
    }
}
