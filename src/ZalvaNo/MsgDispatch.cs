/*
 * Static front end that forwards every call to one MsgModule component, which it creates on first
 * use on the engine's shared GameObject after initializing the engine if needed. Each call does
 * nothing if that GameObject is missing.
 */
using UnityEngine;

namespace ZalvaNo
{
	public class MsgDispatch
	{

		static MsgModule _instance = null;
		private static MsgModule instance {
			get {
				if(_instance == null)
				{
					if(!ZalvaNo.Engine.Instance.IsInitialed) 
					{
						ZalvaNo.Engine.Instance.Init();
					}
					
					GameObject engineObject = Engine.Instance.GetGameObject();
					if(engineObject == null)
						return null;
					_instance = Engine.Instance.GetGameObject().AddComponent<MsgModule>();
				}

				return _instance;
			}
		}

		public static void AddListener(object id, System.Action<object> action)
		{
			if(instance!=null)
			{
				instance.AddListener(id, action);
			}
		}


		public static void RemoveListener(object id, System.Action<object> action)
		{
			if(instance!=null)
			{
				instance.RemoveListener(id, action);
			}
		}

		/// <summary>
		/// With executeRightNow the message is dispatched synchronously; otherwise it waits for the
		/// module's next Update.
		/// </summary>
		public static void SendMsg(object id, object param, bool executeRightNow = false)
		{
			if(instance!=null)
			    instance.SendMsg(id, param, executeRightNow);
		}


		public static void InsertMsg(object id, object param)
		{
			if(instance!=null)
			    instance.InsertMsg(id, param);
		}

	}
}
