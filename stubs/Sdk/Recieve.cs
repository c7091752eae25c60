// Stands in for the phone platform SDK bridge (the component on "AF_Recieve"); no SDK answers here.
using UnityEngine;

public class Recieve : MonoBehaviour
{
    /// <summary>
    /// The platform account id of the player; empty without an SDK login.
    /// </summary>
    public string uid = string.Empty;

    /// <summary>
    /// A value the platform SDK hands the game; without an SDK every key is empty.
    /// </summary>
    public static string GetSDKValue(string key)
    {
        return string.Empty;
    }

    /// <summary>
    /// The channel the game was installed from, "operating_platform"; without an SDK it is empty.
    /// </summary>
    public string getChannel()
    {
        return string.Empty;
    }

    /// <summary>
    /// The platform's own account page (the personal centre); the stand-in prints that it opens.
    /// </summary>
    public void OpenAccountsManager()
    {
        System.Console.WriteLine("sdk: account manager opened");
    }

    /// <summary>
    /// Billing: whether the store took the last payment. No store is here, so nothing is paid; only
    /// a test may set it.
    /// </summary>
    public static bool Paid;

    /// <summary>
    /// Billing stand-in: starts a purchase of yuanbao. It answers at once, unpaid unless a test set
    /// Paid, and credits nothing either way (coins come from the game server); the loading overlay
    /// the caller raised goes away.
    /// </summary>
    public void ChargeCoin(int yuanbao)
    {
        System.Console.WriteLine("sdk: charge " + yuanbao + " yuanbao: " + (Paid ? "paid" : "unpaid"));
        if (Global.uiMsgReceive != null && Global.uiMsgReceive.JiaZai != null)
            Global.uiMsgReceive.JiaZai.SetActive(false);
        if (!Paid)
            Global.Alert("支付未完成");
    }
}
