// The host's part of the start: builds the scene objects, sets the settings, runs frames and runs typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class GameHost
{
    /// <summary>The HUD prefabs (in Resources) the scene holds under "UI".</summary>
    public static readonly List<string> Hud = new List<string>
    {
        "UI/DownController",
        "UI/LeftTopController",
        "UI/ExpController",
        "UI/HDTSController",
        "UI/MiniTaskPanel",
    };

    public GameObject Game, UI;

    /// <summary>
    /// Points the game at the server (host:port, its HTTP files at httpPort), keeps downloads and
    /// settings under saveDir, and builds the scene.
    /// </summary>
    public static GameHost Build(string server, int port, int httpPort, string saveDir)
    {
        Directory.CreateDirectory(saveDir);
        Host.ResourcesFolder = FindResources();
        Host.PlayerPrefsFile = Path.Combine(saveDir, "prefs.txt");
        PlayerPrefs.SetString("the_best_ip", server + ":" + httpPort);
        Global.serverIP = server;
        Global.serverPort = port;
        Global.serverRes = "http://" + server + ":" + httpPort + "/";
        InterSource.StaticData.SavePath = Path.GetFullPath(saveDir) + "/";
        Global.APP_Path = Path.GetFullPath(saveDir);
        Global.ASSERT_PATH = InterSource.StaticData.SavePath + "asset/";

        GameHost h = new GameHost();
        h.Game = new GameObject("Game");
        h.Game.AddComponent<GameMsgReceive>();
        h.Game.AddComponent<XmlDataParse>();
        h.Game.AddComponent<MouseEventDispatch>();
        // The map's camera (Camera.main, the first camera), the little map's and the HUD joystick.
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject littleMap = new GameObject("LittleMapCamera");
        littleMap.AddComponent<Camera>();
        h.Game.GetComponent<GameMsgReceive>().littleMapCamera = littleMap;
        h.Game.AddComponent<GamePanelController>();
        h.Game.AddComponent<AndroidNotification>();
        h.UI = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/UI"));
        h.UI.name = "UI";
        Global.mRTAnchor = Find("UI/RTAnchor").GetComponent<UIAnchor>();
        new GameObject("AF_Recieve").AddComponent<Recieve>();
        foreach (string path in Hud)
        {
            GameObject hud = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
            hud.name = path.Substring(path.LastIndexOf('/') + 1);
            hud.transform.parent = h.UI.transform;
        }
        ZalvaNo.MsgDispatch.AddListener(LocalMsgType.ADDTASKTIPS, msg => Console.WriteLine("alert: " + msg));
        return h;
    }

    static string FindResources()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string r = Path.Combine(d.FullName, "Resources");
            if (Directory.Exists(r)) return r;
        }
        throw new DirectoryNotFoundException("Resources");
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public string Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        switch (w[0])
        {
            case "open":
                if (w.Length < 2) return "usage: open NAME [PARAM]";
                object param = w.Length > 2 ? w[2] : null;
                // A number goes to the page as an int (the boss page takes its category so).
                int number;
                if (param != null && int.TryParse(w[2], out number)) param = number;
                if (AfWindowMgr.Instance.HasMenu(w[1]))
                    AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg(w[1], null, param));
                else
                    AFUIManager.GetInstance().Open(w[1], param);
                return "";
            case "click":
            {
                if (w.Length < 2) return "usage: click PATH [METHOD | at TEXT]";
                GameObject go = Find(w[1]);
                if (go == null) return "no object " + w[1];
                // The pointer taps the object (or the label's text) on screen, as a finger would.
                Vector3 point = go.transform.position;
                bool at = w.Length > 2 && w[2].StartsWith("at ");
                if (at)
                {
                    UILabel label = go.GetComponent<UILabel>();
                    Vector3? p = label != null ? label.PointOf(w[2].Substring(3)) : null;
                    if (p == null) return "no text " + w[2].Substring(3) + " in " + w[1];
                    point = p.Value;
                }
                UICamera.lastWorldPosition = point;
                Input.Tap(UICamera.mainCamera.WorldToScreenPoint(point));
                go.SendMessage(w.Length > 2 && !at ? w[2] : "OnClick", SendMessageOptions.DontRequireReceiver);
                return "";
            }
            case "type":
            {
                if (w.Length < 2) return "usage: type PATH TEXT";
                GameObject go = Find(w[1]);
                UIInput input = go != null ? go.GetComponent<UIInput>() : null;
                if (input == null) return "no input " + w[1];
                input.value = w.Length > 2 ? w[2] : "";
                return "";
            }
            case "notice": // the notice list the login fetches: sent as the notice board's open message
            {
                if (w.Length < 2) return "usage: notice FILE";
                LitJson.JsonData data = LitJson.JsonMapper.ToObject(File.ReadAllText(w[1]));
                Dictionary<string, object> notice = new Dictionary<string, object>();
                notice["type"] = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data["type"].ToJson());
                notice["content"] = LitJson.JsonMapper.ToObject<List<BullentinData>>(data["content"].ToJson());
                ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.OPENMAINBULLENTIN, notice, false);
                return "";
            }
            case "show":
                StringBuilder sb = new StringBuilder();
                Show(UI.transform, "UI", sb);
                return sb.ToString();
            case "pause": // the app goes to the background, or comes back: the engine tells the game's scripts
            case "resume":
                Game.SendMessage("OnApplicationPause", w[0] == "pause", SendMessageOptions.DontRequireReceiver);
                return "";
            case "wait": // N frames at 20 per second
                int n = w.Length > 1 ? int.Parse(w[1]) : 1;
                for (int i = 0; i < n; i++) { Host.Frame(); System.Threading.Thread.Sleep(50); }
                return "";
        }
        return "commands: open NAME [PARAM], click PATH [METHOD | at TEXT], type PATH TEXT, notice FILE, show, pause, resume, wait N, quit";
    }

    /// <summary>
    /// The object at a path such as "UI/LeftTopController/AttackMode"; "Name#2" is the second child of that name.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject root = GameObject.Find(names[0]);
        if (root == null) return null;
        Transform t = root.transform;
        for (int i = 1; i < names.Length && t != null; i++)
        {
            string name = names[i];
            int nth = 1, mark = name.LastIndexOf('#');
            if (mark > 0 && int.TryParse(name.Substring(mark + 1), out nth)) name = name.Substring(0, mark);
            else nth = 1;
            Transform next = null;
            foreach (Transform child in t)
                if (child.name == name && --nth == 0) { next = child; break; }
            t = next;
        }
        return t != null ? t.gameObject : null;
    }

    static void Show(Transform t, string path, StringBuilder sb)
    {
        // Atlases and fonts are assets the widgets hold, not part of the tree.
        if (!t.gameObject.activeInHierarchy || t.GetComponent<UIAtlas>() != null || t.GetComponent<UIFont>() != null) return;
        sb.Append(path);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null) sb.Append(" \"" + label.text + "\"");
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [" + sprite.spriteName + "]");
        sb.Append('\n');
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (Transform child in t)
        {
            int n;
            seen[child.name] = n = seen.TryGetValue(child.name, out n) ? n + 1 : 1;
            Show(child, path + "/" + child.name + (n > 1 ? "#" + n : ""), sb);
        }
    }
}
