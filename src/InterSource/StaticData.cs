namespace InterSource
{
    /// <summary>
    /// Where the game keeps the files it downloads (set by the host).
    /// </summary>
    public class StaticData
    {
        public static string SavePath = string.Empty;
    }
}
