/*
 * Holds global static settings read across the program: server endpoints and key, asset path
 * prefixes and the texture format.
 */
using UnityEngine;
using ZalvaNo;

public class config
{
    public const string cdn_address_json = "http://cdn.example/csby/xml/address.json";
    public static string APP_Path = "";
    public static string ASSERT_PATH = "";
    public static string ICON_PATH = "";
    public static TextureFormat TextureFormatMode = TextureFormat.ATC_RGBA8;
    public static string AF_PATH = "/android/";
    /// <summary>
    /// Built from serverRes, which is declared further down, each time it is read, so it holds
    /// the server prefix.
    /// </summary>
    public static string PlatAsset { get { return serverRes + "data/android/"; } }

    public static bool SongShen = false;
    public static bool NeedDecode = true;
    public static string server = "http://192.168.1.28:5001/game_login3.php";
    public static int serverPort = 7868;
    public static string serverIP = "192.168.1.28";
    public static string serverkey = "YOUR_SERVER_KEY";
    public static string serverRes = "http://cdn.example/csby/";
    /// <summary>
    /// Static initializers run in textual order, so this joins AF_PATH once at type load; later
    /// changes to AF_PATH don't reach it.
    /// </summary>
    public static string INTER_ASSET_PATH = "data/map" + config.AF_PATH;
    /// <summary>
    /// A relative asset folder, unlike PlatAsset, which is rebuilt from serverRes on every read.
    /// </summary>
    public static string VDM_PATH = "data/vdm/";
    public static string defaultIP = "203.0.113.70";
}
