/*
 * Holds static state and helpers shared across the game client: the SDK-backed child flag, UI
 * fonts, atlases, sounds, paths and server settings, plus conversion, file and text-formatting
 * utilities. The UI sound methods all play through the single UIOpen source and stop whatever it
 * is playing first, so only one UI sound is heard at a time. Alerts, debug text and mouse clicks
 * reach other code only as messages sent through ZalvaNo.MsgDispatch.SendMsg, using ids from
 * LocalMsgType. The file helpers log exceptions instead of throwing. Job, Sex, AutoConnectState
 * and LocalMsgType hold integer and string constants.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InterSource;
using InterMsg;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
public class Global
{
    /// <summary>
    /// Keeps the floor event keys as constants so callers compare against one spelling; FIRST_FLOOR
    /// has no numeric suffix, and each later floor's suffix is one less than its floor number.
    /// </summary>
    public static class TmzcState
    {
		public const string NO_FLOOR		= "";
        public const string FIRST_FLOOR		= "event:talk_jinru";
        public const string SECOND_FLOOR	= "event:talk_jinru1";
        public const string THIRD_FLOOR		= "event:talk_jinru2";
        public const string FOURTH_FLOOR	= "event:talk_jinru3";
        public const string FIFTH_FLOOR		= "event:talk_jinru4";
        public const string SIXTH_FLOOR		= "event:talk_jinru5";
        public const string SEVENTH_FLOOR	= "event:talk_jinru6";
        public const string EIGHTH_FLOOR	= "event:talk_jinru7";
        public const string NINTH_FLOOR		= "event:talk_jinru8";
        public const string TENTH_FLOOR		= "event:talk_jinru9";
    }

    /// <summary>
    /// Reads the SDK value on every access and keeps the last non-empty one in mIsChild, so a later
    /// empty reply still returns the previous value; before any non-empty reply it returns 100 from
    /// the field's default. A non-numeric SDK string makes Convert.ToInt32 throw FormatException.
    /// </summary>
    public static int isChild 
    {
        get 
        {
            string sdkValue = Recieve.GetSDKValue("Game_Role_Is_Child");
            if(!string.IsNullOrEmpty(sdkValue))
            {
                mIsChild = sdkValue;
            }
            return Convert.ToInt32(mIsChild);
        } 
    }
    /// <summary>
    /// Kept as a string because it stores the raw SDK text, which isChild parses on each read.
    /// </summary>
    private static string mIsChild = "100";                    //是否是防沉迷用户
    public static bool isLevelPresentEmpty = false;
    public static InterClient mInterClient;
    public static GameObject mGameReceive;
    public static GameObject mUIReceive;
    public static GameObject SelectItemEffect;
    public static UIAnchor  mRTAnchor;
    public static UIMsgReceive uiMsgReceive; 

    /// <summary>
    /// The one AudioSource every UI sound method here plays through; while it is null those methods
    /// do nothing.
    /// </summary>
    public static AudioSource UIOpen;
    public static string APP_Path; //安装路径
    public static string AF_PATH;   //SD卡地址
    public static string ASSERT_PATH;   //SD卡Asset地址
    public static string INTER_ASSET_PATH; //interRes位置

    public static TextureFormat TextureFormatMode;   //使用的贴图模式使用什么格式，为了节省内存可以将此改为ARGB16  

    public static string server;
    public static string serverIP;
    public static int serverPort;
    public static string serverkey;
    public static string serverRes;
    public static string platAsset;

    public static Texture2D BlankBg;
    //声音资源
    public static AudioClip     buttonsound; 
    public static AudioClip     interfacesound;
    public static AudioClip mTabClickSound;
    public static AudioClip     skillPageSound;

    public static UIAtlas ItemAtlas;
    public static UIAtlas gameUI2;

    public static UIFont mFont14;
	public static UIFont RankFont;
	public static UIFont ShouChongFont;
    public static UIFont LiBaoMoney;
	public static UIFont QiangHuaFont;
	public static UIFont UpGradeFont;
	public static UIFont ZDLFont;

    public static string saveLastWords;
    public static string saveLastName;
    public static int lastChatType;

    public static NetLoadData netload = new NetLoadData();
	
    public static int eightDiagramsLeftMin = 0;
    /// <summary>
    /// Compares the SDK_Pid value with "167" on every access; the result is not cached.
    /// </summary>
    public static bool IsBTEdition
    {
        get
        {
            return Recieve.GetSDKValue("SDK_Pid").Equals("167");
        }
    }
    public static string FindRoadTips1 = "请先离开副本！";
    public static string FindRoadTips2 = "无法到达指定地点，请先传送回城！"; 
    public static string FindRoadTips3 = "对不起，无法自动寻路到该目的地，请重新选择目的地！";
    public static string FindRoadTips4 = "此区域无法移动！";
    public static string FindRoadTips5 = "该地图不能通过定位自动到达！";
    public static string FindRoadTips6 = "该地图禁止传送！";

    public static bool ReplaceWelcomeName = true;
    public static long LoginTime = 0;
    public static string DetectCacheParam = string.Empty;
    /// <summary>
    /// With the default empty alert the call does nothing, so only non-empty text reaches Alert.
    /// </summary>
    public static void FindRoadTip(string alert = "")
    {
        if (!string.IsNullOrEmpty(alert))
        {
            Alert(alert);
        }
    }

    /// <summary>
    /// A non-empty IP saved in PlayerPrefs under the_best_ip wins over config.defaultIP; a saved
    /// empty string falls back to the default.
    /// </summary>
    public static string GetBestIP()
    {
        string _serverip = config.defaultIP;
        if (PlayerPrefs.HasKey("the_best_ip") && !string.IsNullOrEmpty(PlayerPrefs.GetString("the_best_ip")))
        {
            _serverip = PlayerPrefs.GetString("the_best_ip");
        }
        return _serverip;
    }
    /// <summary>
    /// Stops the current UI sound first, even when muted, so a new click always cuts off the
    /// previous one; when PlayerPrefs isIncidentalMusicOn is 1 it returns right after stopping and
    /// plays nothing.
    /// </summary>
    public static void OpenCloseSound()
    {
        if(UIOpen != null)
        {
            if(UIOpen.isPlaying)
                UIOpen.Stop();
            if (PlayerPrefs.GetInt("isIncidentalMusicOn") == 1) //判断是否开小音乐边上的三角符号消音
            { return; }
            UIOpen.clip = buttonsound;
            UIOpen.volume = 0.5f;
            UIOpen.spatialBlend = 0;//2D
            // The clip, volume and 2D blend are set even on a disabled source; only Play is
            // skipped.
            if (UIOpen.enabled)
                UIOpen.Play();
        }
    }

    /// <summary>
    /// Same sequence as OpenCloseSound, including the isIncidentalMusicOn check, but plays
    /// interfacesound.
    /// </summary>
    public static void UIOpenSound()
    {
        if(UIOpen != null)
        {
            if (UIOpen.isPlaying)
                UIOpen.Stop();
            if (PlayerPrefs.GetInt("isIncidentalMusicOn") == 1) //判断是否开小音乐边上的三角符号消音
            { return; }
            UIOpen.clip = interfacesound;
            UIOpen.volume = 0.5f;
            UIOpen.spatialBlend = 0;
            if (UIOpen.enabled)
                UIOpen.Play();
        }
    }

    /// <summary>
    /// Unlike the two methods above, this one does not check isIncidentalMusicOn, so the tab sound
    /// plays even when that flag is 1.
    /// </summary>
    public static void PlayTabSound()
    {
        if(UIOpen != null)
        {
            if (UIOpen.isPlaying)
                UIOpen.Stop();

            UIOpen.clip = mTabClickSound;
            UIOpen.volume = 0.5f;
            UIOpen.spatialBlend = 0;
            if (UIOpen.enabled)
                UIOpen.Play();
        }
    }

    /// <summary>
    /// Like PlayTabSound, plays skillPageSound without the isIncidentalMusicOn check.
    /// </summary>
    public static void PlaySkillPageSound()
    {
        if(UIOpen != null)
        {
            if (UIOpen.isPlaying)
                UIOpen.Stop();

            UIOpen.clip = skillPageSound;
            UIOpen.volume = 0.5f;
            UIOpen.spatialBlend = 0;
            if (UIOpen.enabled)
                UIOpen.Play();
        }
    }

    /// <summary>
    /// A null array returns null before any texture is created. Texture2D.LoadImage resizes the
    /// texture to the decoded image, so the 0 by 0 size given to the constructor does not limit the
    /// result; Clamp keeps the edges from wrapping when sampled at the borders.
    /// </summary>
    public static Texture2D byte2texture(byte[] bytes)
    {
        if (bytes == null)
            return null;
        Texture2D retv = new Texture2D(0, 0, TextureFormat.RGB24, false);
        retv.LoadImage(bytes);
        retv.wrapMode = TextureWrapMode.Clamp;
        return retv;
    }

    /// <summary>
    /// Loads image bytes stored as a TextAsset at a Resources path and decodes them through
    /// byte2texture; a missing asset returns null.
    /// </summary>
    public static Texture TextAssetToTexture(string path)
    {
        TextAsset ta = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (ta != null)
        {
            return byte2texture(ta.bytes);
        }
        return null;
    }

    /// <summary>
    /// Milliseconds since startup, truncated by the cast; e.g. 12.3456 seconds gives 12345.
    /// </summary>
    public static uint getTime()
    {
        float fTime = Time.realtimeSinceStartup * 1000;
        return (uint)fTime;
    }

    /// <summary>
    /// Loads GameController/default once and caches it in BlankBg for later calls; if the load
    /// fails BlankBg stays null, so the load is tried again on the next call.
    /// </summary>
    public static Texture2D getBlankBg()
    {
        if (BlankBg == null)
        {
            BlankBg = Resources.Load("GameController/default", typeof(Texture2D)) as Texture2D;
            return BlankBg;
        }
        return BlankBg;
    }

    /// <summary>
    /// Converts a screen point to world space with the main camera, then divides by
    /// GameMsgReceive.GameScale; e.g. world x 10 with GameScale 2 gives 5. Camera.main must exist.
    /// </summary>
    public static Vector2 ScreenToPiex(float x, float y)
    {
        float l_invGameScale = 1.0f / GameMsgReceive.GameScale;
        Vector3 Temp = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));
        return new Vector2(Temp.x * l_invGameScale, Temp.y * l_invGameScale);
    }

    /// <summary>
    /// Same conversion as ScreenToPiex, then divides x by 48 and y by 32; e.g. a scaled position of
    /// (96, 64) gives (2, 2). The result is not rounded: (100, 40) gives about (2.08, 1.25).
    /// </summary>
    public static Vector2 ScreenToLogic(float x, float y)
    {
        float l_invGameScale = 1.0f / GameMsgReceive.GameScale;
        Vector3 Temp = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));

        Vector2 tpos = new Vector2(Temp.x * l_invGameScale, Temp.y * l_invGameScale);
        return new Vector2(tpos.x / 48, tpos.y / 32);
    }
    //控制key值转化为显示列表
    public static List<int> ControlList(string control)
    {
        // Walks the hex string from its last character to its first and appends each digit's four
        // bits lowest first, so the list has 4 entries per character and index 0 is the lowest bit
        // of the whole number. E.g. "A3": '3' gives 1,1,0,0 and 'A' gives 0,1,0,1, so the list is
        // 1,1,0,0,0,1,0,1. A non-hex character makes Convert.ToInt32 throw FormatException; an
        // empty string gives an empty list.
        List<int> showlist = new List<int>();
        int Flag = 1, tempshow = 0;
        string hexnum;
        for (int i = 0; i < control.Length; i++)
        {
            hexnum = control.Substring(control.Length - 1 - i, 1);
            int num = Convert.ToInt32(hexnum, 16);
            for (int j = 0; j <= 3; j++)
            {
                // Flag stays 1, so each pass tests the lowest remaining bit, and the shift below
                // brings the next bit down.
                if ((Flag & num) != 0)
                {
                    tempshow = 1;
                }
                else
                    tempshow = 0;
                showlist.Add(tempshow);
                num >>= 1;
            }
        }
        return showlist;
    }
    //key值转化为10进制
    public static int getControlList(List<int> showlist, int start, int conut)
    {
        // Reads conut entries from start and treats the first as the most significant bit; e.g.
        // 1,1,0 gives ((1*2)+1)*2+0 = 6. Because ControlList puts the lowest bit first, reading
        // its output this way reverses the bit order within the span. Reading past the list end
        // throws ArgumentOutOfRangeException; a count of 0 returns 0.
        int result = 0;
        for (int i = 0; i < conut; i++)
        {
            result = (result << 1) + showlist[start + i];
        }
        return result;
    }
    //发送debug信息
    public static void AFDebug(string msg)
    {
        // The text is not logged here; it is sent as a DEBUGLOG message and appears only where
        // that message is handled.
        ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.DEBUGLOG, msg);
    }
    //登录界面快速提示信息
    public static void Alert(string msg)
    {
        // Sends the text as an ADDTASKTIPS message; whatever displays it is reached only through
        // the message dispatch.
        ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.ADDTASKTIPS, msg);
    }

    public static void OpenAFMenuWindow(string windowName)
    {
        // 打开菜单窗口
        FullShieldWindowMsg windowMsg = new FullShieldWindowMsg(windowName);
        // The window name reaches the afmenu UI only as the payload of this FullShieldWindowMsg.
        AFUIManager.GetInstance().Open("afmenu", windowMsg);
    }

    public static string RemoveLastNum(string key)
    {
        // Strips only the trailing digits by finding the last non-digit character and cutting the
        // key just after its last occurrence. E.g. "abc12d34" gives non-digits "abcd", last 'd' at
        // index 5, result "abc12d". An empty key or one made only of digits gives an empty string.
        string withoutNumber = RemoveNumber(key);
        if (withoutNumber == string.Empty)
            return string.Empty;
        string lastchar = withoutNumber.Substring(withoutNumber.Length - 1);
        int lastindex = key.LastIndexOf(lastchar);
        return key.Substring(0, lastindex + 1);
    }

    public static string RemoveNumber(string key)
    {
        // Removes every character matching \d, including digits inside the key; e.g. "a1b2" gives
        // "ab".
        return Regex.Replace(key, @"\d", string.Empty);
    }
    //删除非数字
    public static string RemoveNotNumber(string key)
    {
        // Keeps only characters matching \d; e.g. "lv12x3" gives "123". The star lets a run of
        // non-digits be removed in one match.
        return Regex.Replace(key, @"[^\d]*", string.Empty);
    }

    /// <summary>
    /// Copies the file into memory in 1024-byte chunks until the count read reaches the length the
    /// stream reported, then returns the bytes. Any exception, such as a missing file, is logged
    /// with Debug.Log and the method returns null, so callers must handle null.
    /// </summary>
    public static byte[] ReadBytes(string filePath)
    {
        try
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        int len = 0;
                        byte[] buffer = new byte[1024];
                        while (len < fs.Length)
                        {
                            int readlen = br.Read(buffer, 0, buffer.Length);
                            len += readlen;
                            stream.Write(buffer, 0, readlen);
                        }
                        return stream.ToArray();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
        return null;
    } 

    /// <summary>
    /// The directory part is everything before the last '/', and it is created if missing;
    /// FileMode.Create replaces an existing file. A path without '/' makes Substring throw, and
    /// like any other exception here that is only logged, so nothing is written and the caller is
    /// not told.
    /// </summary>
    public static void WriteBytes(string filePath, byte[] bytes)
    {
        try
        {
            string newPath = filePath.Substring(0, filePath.LastIndexOf('/'));
            if (!Directory.Exists(newPath))
                Directory.CreateDirectory(newPath);
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    bw.Write(bytes);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    } 

    /// <summary>
    /// Height divided by width must fall strictly between 0.73 and 0.78; e.g. height 768 and width
    /// 1024 give 0.75 and pass, while height 1080 and width 1920 give 0.5625 and fail.
    /// </summary>
    public static bool IsIpadScreen()
    {
        float ratio = (float)Screen.height / (float)Screen.width;
        return 0.73f < ratio && ratio < 0.78f;
    }
    public static string[] SplitString(string src,char c)
    {
        // Empty pieces are dropped; e.g. "a,,b," split on ',' gives "a" and "b".
        return src.Split(new char[] { c }, StringSplitOptions.RemoveEmptyEntries);
    }
    /// <summary>
    /// rightPosition counts from 1 at the lowest bit: for 5 ("101") positions 1 and 3 are true, 2
    /// is false, and any position beyond the string length, such as 4, is false. A negative intFlag
    /// gives its 32-character two's complement string, so positions up to 32 are read from that.
    /// </summary>
    public static bool CheckBinary(int intFlag, int rightPosition)
    {
        string binFlag = Convert.ToString(intFlag, 2);
        if (binFlag.Length < rightPosition)
        {
            return false;
        }

        if (binFlag[binFlag.Length - rightPosition] == '0')
            return false;
        else
            return true;
    }

    public static bool checkBagFull()
    {
        int bagItemCount = 0;
        // The count runs inside a lock on the item collection, which excludes other code only if
        // that code locks the same object while changing mItems.
        lock (mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in mInterClient.mMainCharacter.mItems.Values)
            {
                if (InterItemDef.IsPosInBag(item.mPosition))
                {
                    bagItemCount++;
                }
            }
        }
        // Uses >= so a bag already holding BagSize or more bag-position items counts as full.
        return bagItemCount >= InterItemDef.BagSize();
    }

    /// <summary>
    /// Turns markup into bracketed color tags: &lt;br&gt; and &lt;br/&gt; become newlines,
    /// &lt;/br&gt; and &lt;/font&gt; are removed, and &lt;font color='#ff0000'&gt;x becomes
    /// [ff0000]x. The opening tag must be replaced before "'&gt;" is, since that step also turns
    /// any other "'&gt;" in the text into ']'. Every '+' is removed as well. Null or empty input is
    /// returned unchanged.
    /// </summary>
    public static string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            desp = desp.Replace("+", string.Empty);
        }
        return desp;
    }


    /// <summary>
    /// Maps quality 1 to 5 to a bracketed hex color tag of the same form TipStringHander produces;
    /// any other value, including 0 or a negative, gives [ffffff].
    /// </summary>
    public static string SetNameColor(int quality)
    {
        string mString = "[ffffff]";
        switch (quality)
        {
            case 1:
                mString = "[00b1ff]";
                break;
            case 2:
                mString = "[f100ff]";
                break;
            case 3:
                mString = "[fffa00]";
                break;
            case 4:
                mString = "[ff8400]";
                break;
            case 5:
                mString = "[ff0000]";
                break;
            default:
                mString = "[ffffff]";
                break;
        }
        return mString;
    }

    /// <summary>
    /// Returns a name only for the three Job index constants; any other value gives an empty
    /// string.
    /// </summary>
    public static string GetRoleJobName(int job)
    {
        switch (job)
        {
            case Job.ZHANSHI_INDEX: return "战士";
            case Job.FASHI_INDEX: return "法师";
            case Job.DAOSHI_INDEX: return "道士";
        }
        return string.Empty;
    }
}
/// <summary>
/// The three INDEX values are the job ids GetRoleJobName accepts; each string name has a companion
/// ending in _1 for its disabled variant.
/// </summary>
class Job
{
    public const int ZHANSHI_INDEX = 100;
    public const int FASHI_INDEX = 101;
    public const int DAOSHI_INDEX = 102;
    public const string NAN_FASHI = "nanfashi";
    public const string NAN_FASHI_DISABLE = "nanfashi_1";
    public const string NAN_ZHANSHI = "nanzhanshi";
    public const string NAN_ZHANSHI_DISABLE = "nanzhanshi_1";
    public const string NAN_DAOSHI = "nandaoshi";
    public const string NAN_DAOSHI_DISABLE = "nandaoshi_1";
    public const string Nv_FASHI = "nvfashi";
    public const string Nv_FASHI_DISABLE = "nvfashi_1";
    public const string Nv_ZHANSHI = "nvzhanshi";
    public const string Nv_ZHANSHI_DISABLE = "nvzhanshi_1";
    public const string Nv_DAOSHI = "nvdaoshi";
    public const string Nv_DAOSHI_DISABLE = "nvdaoshi_1";

    public const string JOB_FASHI = "fashi";
    public const string JOB_FASHI_DISABLE = "fashi_1";
    public const string JOB_DAOSHI = "daoshi";
    public const string JOB_DAOSHI_DISABLE = "daoshi_1";
    public const string JOB_ZHANSHI = "zhanshi";
    public const string JOB_ZHANSHI_DISABLE = "zhanshi_1";
}

class Sex
{
    public const int NAN = 200;
    public const int NV = 201;
}

class AutoConnectState
{
    public const int NONE = 0;
    public const int NOTICE = 1;
    public const int SELECTSERVER = 2;
    public const int SELECTCHAR = 3;
    public const int CREATECHAR = 4;
    public const int ENTERGAME = 5;
}

/// <summary>
/// Each constant is a message id passed as the first argument to MsgDispatch.SendMsg, as Alert,
/// AFDebug and MouseEventDispatch do; the listed values rise strictly with gaps, so all are
/// distinct, and a new id must not reuse one.
/// </summary>
public class LocalMsgType
{
    public const int USERENTERGAME          = 32768;
    public const int ENTERGAME              = 32769;
    public const int VDMLOADOK              = 32770;
    public const int ATTACK                 = 32784;
    public const int DIE                    = 32785;
    public const int IDLE                   = 32786;
    public const int MAGIC                  = 32787;
    public const int RUN                    = 32788;
    public const int WALK                   = 32789;
    public const int PLAY_EFFECT            = 32790;
    public const int RESET_GAME_DATA        = 32791;
    public const int HIDELIFTTOP            = 32792;
    public const int UNHIDELIFTTOP          = 32793;
    public const int CHANGE_UI_SIZE         = 32794;
    public const int SETLEFTACTIVITYLIST    = 32795;
    public const int SETLEFTACTIVITYLIST_Ac = 32796;
    public const int UPDATE_SHORTCUTBAR     = 32797;
    public const int BUILDPUBLICITEM        = 32798;
    public const int LEVELUP                = 32799;
    public const int INVITEJOINTEAM         = 32800;
    public const int REQJOINTEAM            = 32801;
    public const int AGREEJOINTEAM          = 32802;
    public const int REFUSEJOININ           = 32803;
    public const int ADDFRIEND              = 32804;
    public const int EQUIPPANEL             = 32805;
    public const int FLYSHOESTATE           = 32806;
    public const int SKILLPANEL             = 32807;
    public const int BUYVIPPANEL            = 32808;
    public const int FRESHMINITASK          = 32809;
    public const int UPDATE_FB_TIME         = 32810;
    public const int BEGIN_MAP_LOADING      = 32811;
    public const int QUITCHATPANEL          = 32812;
    public const int SHOWALERT              = 32813;
    public const int RIGHTROTARY_ADDEFFECT  = 32814;
    public const int RIGHTROTARY_SKILLCD    = 32815;
    public const int RIGHTROTARY_ADD        = 32816;
	public const int SPIRITTIPREFRESH		= 32817;
	public const int OPEN_OTHER_PANEL		= 32818;
	public const int FRESHSHENQISTATE		= 32819;
    public const int HOTKEYSTATE            = 32820;
    public const int LOCALQUICKBUY          = 32821;
    public const int SHOWTESEWANFAPANEL     = 32822;
    public const int FBCOUNTSTOP            = 32823;
	public const int PKCOUNTSTART			= 32824;
	public const int PKCOUNTSTOP			= 32825;
    public const int ADDACTIVATETIPS        = 32826;
    public const int CLOSEACTIVATETIPS      = 32827;
    public const int ADDACTIVITYTIPS        = 32828;
    public const int CLOSEACTIVITYTIPS      = 32829;
    public const int ADDCHANGITEMTIPS       = 32830;
    public const int CLOSECHANGITEMTIPS     = 32831;
    public const int ADDEQUIPTIPS           = 32832;
    public const int CLOSEEQUIPTIPS         = 32833;
    public const int ADDTASKTIPS            = 32834;
    public const int CLOSETASKTIPS          = 32835;
    public const int ADDVIPALERTTIPS        = 32836;
    public const int CLOSEVIPALERTTIPS      = 32837;
    public const int ADDHDTSTIPS            = 32838;
    public const int LOGINPANEL             = 32839;
    public const int QUITLOGINPANEL         = 32840;
    public const int SELECTCHARACTERPANEL   = 32841;
    public const int QUITSELECTCHARACTERPANEL = 32842;
    public const int CREATECHARACTERPANEL   = 32843;
    public const int QUITCREATECHARACTERPANEL = 32844;
    public const int SELECTSERVERPANEL      = 32845;
    public const int QUITSELECTSERVERPANEL  = 32846;
    public const int LOADINGPANEL           = 32847;
    public const int QUITLOADINGPANEL       = 32848;
    public const int OPENMAPLOADING         = 32849;
    public const int QUITMAPLOADING         = 32850;
    public const int BGPANEL                = 32851;
    public const int QUITBGPANEL            = 32852;
    public const int AIFENGLOGIN            = 32853;
    public const int CLOSEAIFENGLOGIN       = 32854;
    public const int AIFENGCENTER           = 32855;
    public const int CLOSEAFCENTER          = 32856;
    public const int BACKLOGIN              = 32857;
    public const int BACKSELECTCHAR         = 32858;
    public const int ChANGEMAP              = 32859;
    public const int GETUSEID               = 32860;
    public const int DEBUGLOG               = 32861;
    public const int INITMAPARROW           = 32862;
	public const int SHOWTASKPANEL			= 32863;
	public const int QUITTASKPANEL			= 32864;
	public const int UPDATETASKDATA			= 32865;
	public const int UPDATETASKUI			= 32866;
	public const int SHOWDIALOGPANEL		= 32867;
	public const int QUITDIALOGPANEL		= 32868;
	public const int UPDATEDIALOGUI			= 32869;
	public const int SHOWRELIVEPANEL		= 32870;
	public const int QUITRELIVEPANEL		= 32871;
	public const int SHOWNONETWORKTIPS		= 32872;
	public const int QUITNONETWORKTIPS		= 32873;
	public const int SHOWCONNECTAGAINTIPS	= 32874;
	public const int QUITCONNECTAGAINTIPS	= 32875;
	public const int CONNECTAGAINTIPS		= 32876;
	public const int UPDATE_RED_POINT_TIP	= 32877;
	public const int QUITNEWPLAYERTIPS		= 32878;
    public const int PUBCONFIRMWINDOWS      = 32879;
    public const int CANERASHAKE            = 32880;
    public const int GETUSEID_BULL          = 32881;
    public const int SHOW_FULI_PANEL        = 32883;
	public const int SHOW_CHAO_ZHI_PANEL	= 32884;
    public const int SHOWFCM                = 32887;
    public const int QUITFCM                = 32888;
    public const int MOUNT_ICONLOAD         = 32889;
	public const int SHOW_CZJL				= 32890;
    public const int TAB_TARGET             = 32891;
    public const int SHOW_NEWFUNCTION_SPECIAL = 32892;
    public const int FUNPRETIP_INITIALIZE   = 32893;
    public const int REQUEST_MALL           = 32894;
    public const int SHOW_DUNGEONS_PANEL    = 32895;
    public const int Mouse_Click            = 32897;
    public const int MAIN_CHARACTER_HP_CHANGE = 32898;
    public const int GOTOEND                = 32899;
    public const int CHAT_SHOW_ITEM_TIP	    = 32902;
    public const int CHAT_SHOW_NAME       	= 32903;
    public const int EQUIP_RESET_POWER_TITLE	= 32904;
	public const int PORTABLE_INIT_BUT			= 32905;
	public const int CHAT_GET_MSG_FROM_SERVER	= 32906;
	public const int EQUIP_ENTER_EQUIP_SELECT	= 32907;
	public const int REDUCEBG				= 32908;
	public const int ZHUANSHENG_UPDATE_SHOW	= 32909;
	public const int BAOZANG_PickOutItem	= 32910;
	public const int HECHENG_UpdateLuckNum		= 32911;
	public const int QIANGHUA_UpdateLuckNum		= 32912;
    public const int MALL_RecieveCommmessage  	= 32913;
    public const int CONNECTSERVER              = 32915;
    public const int DISCONNECT                 = 32916;
    public const int UIENTERGAME                = 32917;
    public const int OPENMAINBULLENTIN          = 32918;
    public const int CLOSEMAINBULLENTIN         = 32919;
    public const int CHAGESERVER                = 32920;
    public const int UNUSUALTIPS                = 32921;
	public const int SHOWBG						= 32922;
	public const int HIDEBG						= 32923;
	public const int BUYPLUGS_SETDATA			= 32924;
	public const int BOLI_UpdateLuckNum		= 32925;
    public const int VIPWAREHOUSE               = 33024;
    public const int MENUCLOSE               = 33025;
    public const int SENDGPSLABEL              = 33026;
    public const int SENDPINGCOUNT              = 33027;
}

/// <summary>
/// Polls the three mouse buttons every frame and forwards each state as a Mouse_Click message whose
/// payload is one of the TYPE codes; the tens digit picks the button (1 left, 2 right, 3 middle)
/// and the units digit the state (0 down, 1 up, 2 held).
/// </summary>
public class MouseEventDispatch : MonoBehaviour
{
    public const int TYPE_LEFT_DOWN = 10;
    public const int TYPE_LEFT_UP = 11;
    public const int TYPE_LEFT_PRESS = 12;

    public const int TYPE_RIGHT_DOWN = 20;
    public const int TYPE_RIGHT_UP = 21;
    public const int TYPE_RIGHT_PRESS = 22;

    public const int TYPE_MIDDLE_DOWN = 30;
    public const int TYPE_MIDDLE_UP = 31;
    public const int TYPE_MIDDLE_PRESS = 32;

    /// <summary>
    /// Buttons are checked left, then right, then middle, so messages from one frame arrive in that
    /// order.
    /// </summary>
    void Update()
    {
        InspectLeftKey();
        InspectRightKey();
        InspectMiddleKey();
    }

    /// <summary>
    /// On the frame a button goes down, GetMouseButton is also true, so DOWN is followed by PRESS;
    /// PRESS then repeats every frame while the button is held, and the release frame sends only
    /// UP.
    /// </summary>
    private void InspectLeftKey()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SendMouseButtonEvent(TYPE_LEFT_DOWN);
        }
        if (Input.GetMouseButtonUp(0))
        {
            SendMouseButtonEvent(TYPE_LEFT_UP);
        }
        if (Input.GetMouseButton(0))
        {
            SendMouseButtonEvent(TYPE_LEFT_PRESS);
        }
    }

    private void InspectRightKey()
    {
        if (Input.GetMouseButtonDown(1))
        {
            SendMouseButtonEvent(TYPE_RIGHT_DOWN);
        }
        if (Input.GetMouseButtonUp(1))
        {
            SendMouseButtonEvent(TYPE_RIGHT_UP);
        }
        if (Input.GetMouseButton(1))
        {
            SendMouseButtonEvent(TYPE_RIGHT_PRESS);
        }
    }

    private void InspectMiddleKey()
    {
        if (Input.GetMouseButtonDown(2))
        {
            SendMouseButtonEvent(TYPE_MIDDLE_DOWN);
        }
        if (Input.GetMouseButtonUp(2))
        {
            SendMouseButtonEvent(TYPE_MIDDLE_UP);
        }
        if (Input.GetMouseButton(2))
        {
            SendMouseButtonEvent(TYPE_MIDDLE_PRESS);
        }
    }

    void SendMouseButtonEvent(int type)
    {
        ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.Mouse_Click, type);
    }
}
