/*
 * Schedules five fixed-time messages through SDKApi on start, each titled with the product name.
 * Whenever the app pauses (true) or quits, and Global.eightDiagramsLeftMin is above zero, it
 * clears the once-time notify and adds one with that value as the delay. The two static helpers
 * call static Java methods on SUPPORT_CLASS.
 */
using UnityEngine;

public class AndroidNotification:MonoBehaviour{
	private const string SUPPORT_CLASS = "com.brivania.library.SupportClass";

	private string mGame;
	
	private void Start(){
		// Stored so the pause and quit handlers reuse it as the notification title.
		mGame = Application.productName;
		SendInit(12, 5, mGame, "武林争霸即将开始，快来争夺武林盟主，受万人膜拜吧！");
		SendInit(12, 25, mGame, "烤火high翻天活动即将开启！全民升级狂欢。霸业城安全区，等你哦！");
		SendInit(18, 25, mGame, "3倍挂机经验，激情PK，打怪夺宝，你想要的都在激情泡点了，快来参加吧！");
		SendInit(20, 5, mGame, "皇城争霸即将开启，快来和兄弟们一起争夺皇城，坐拥天下");
		SendInit(20, 5, mGame, "神魔大战，一触即发！成神还是入魔，就看你的选择！");
	}

	private void SendInit(int hour, int minute, string title, string message){
		SDKApi.addNotifyAt(hour, minute, title, message);
	}

	//应用程序后台与前台切换时调用方法
	private void OnApplicationPause(bool pauseStatus){
		// Passes the flag straight through: true when going to the background, false on return.
		SDKApi.setNotifyEnabled(pauseStatus);
		// If 8 diagrams treasure is filled up, send notification to notify user
		if(pauseStatus && Global.eightDiagramsLeftMin > 0){
			SDKApi.clearOnceTimeNotify();
			SDKApi.addNotifyAfter(mGame, "八卦宝藏已聚满，请尽快领取！", Global.eightDiagramsLeftMin);	
		}
	}

	//应用程序被完全退出时调用方法
	private void OnApplicationQuit(){
		//发送通知到Android系统API
		Debug.Log("leftmin:"+Global.eightDiagramsLeftMin);
		if(Global.eightDiagramsLeftMin > 0){
			SDKApi.clearOnceTimeNotify();
			SDKApi.addNotifyAfter(mGame, "八卦宝藏已聚满，请尽快领取！", Global.eightDiagramsLeftMin);	
		}
	}
	
	public static void U3D_SendToLibrary(string method, params object[] args){
		// A new Java class reference is made per call and disposed when the block ends.
		using(AndroidJavaClass support = new AndroidJavaClass(SUPPORT_CLASS))
		{
			support.CallStatic(method, args);
		}
	}
	
	/// <summary>
	/// T must be a type CallStatic&lt;T&gt; can return, such as int or string.
	/// </summary>
	public static T U3D_GetFromLibrary<T>(string method, params object[] args){
		using(AndroidJavaClass support = new AndroidJavaClass(SUPPORT_CLASS))
		{
			return support.CallStatic<T>(method, args);
		}
	}

}
