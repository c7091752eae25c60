/*
 * Redeems an entered code: a click with non-empty input posts the character name, trimmed code and
 * session id to newgetgift.php. The response's JSON part is parsed; code 1 schedules a gift
 * refresh after 0.1 seconds, any other code shows the server's message, and a request error shows
 * a failure alert.
 */
using UnityEngine;
using System.Collections;
using LitJson;


public class Jihuoma : MonoBehaviour {
    public UIInput uiInput;
    public GameObject jihuoBtn;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(jihuoBtn).onClick = OnJihuoClick;
	}
    void OnJihuoClick(GameObject obj)
    {
         Global.OpenCloseSound();
        if (string.IsNullOrEmpty(uiInput.value))
        {
            Global.Alert("请输入激活码");
        }
        else
        {
            StartCoroutine(GET());
        }
    }
    
   /// <summary>
   /// Ends at once when no client exists, since name and session id come from it.
   /// </summary>
   IEnumerator GET()
    {
        if (Global.mInterClient == null)
        {
            yield break;
        }   

        WWWForm form = new WWWForm();
        form.AddField("name", Global.mInterClient.mMainCharacter.mName);
        form.AddField("code", uiInput.value.Trim());
        form.AddField("sid", Global.mInterClient.SessionID());
        string url = string.Empty;
        if (!string.IsNullOrEmpty(Global.server) && Global.server.Contains("/"))
        {
            url = Global.server.Substring(0, Global.server.LastIndexOf("/")) + "/newgetgift.php";
        }
        else
        {
            url = "http://" + Global.GetBestIP() + "/newgetgift.php";
        }

        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            Global.Alert("礼包领取失败!");
        }
        else
        {
            if (!string.IsNullOrEmpty(www.text))
            {
                string dataStr = GetBetween(www.text, "{", "}");
                if (!string.IsNullOrEmpty(dataStr))
                {
                    // A malformed or missing field throws here and is only logged, so the player
                    // sees no alert.
                    try
                    {
                        JsonData JD = JsonMapper.ToObject(dataStr);
                        int code = (int)JD["code"];
                        string msg = (string)JD["msg"];
                        if (code == 1)
                        {
                            Invoke("RefreshGift", 0.1f);


                        }
                        else
                        {
                            Global.Alert(msg);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex.Message);
                    }
                }
            }

        }
        if (www != null)
        {
            if (www.assetBundle != null)
            {
                www.assetBundle.Unload(false);
            }

            www = null;
        }
    }

   /// <summary>
   /// Returns from the first start to the last end, both included, e.g. "x{"code":1}y" gives
   /// "{"code":1}"; null when either is missing or end precedes start.
   /// </summary>
   string GetBetween(string src, string start, string end)
    {
        string rs = null;
        int start_index = src.IndexOf(start);
        if(start_index > -1)
        {
            int end_index = src.LastIndexOf(end);
            if(end_index > -1)
            {
                int len = end_index - start_index + 1;
                if(len > 0)
                {
                    rs = src.Substring(start_index, len);
                }
            }
        }
        return rs;
    }

   public void RefreshGift()
   {
       Global.mInterClient.FreshGift();
   }
}
