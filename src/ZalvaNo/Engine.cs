using UnityEngine;


namespace ZalvaNo
{
	/// <summary>
	/// Lazy singleton owning the shared "ZalvaNo" GameObject that Loader and MsgDispatch attach
	/// to.
	/// </summary>
	public class Engine
	{
		private static Engine the_engine = null;
		GameObject the_gameobject = null;
		bool mInitialed = false;
		
		public static Engine Instance
		{
			get
			{
				if (the_engine == null)
					the_engine = new Engine ();
				return the_engine;
			}
		}

		public GameObject GetGameObject()
		{
			return the_gameobject;
		}

		public bool IsInitialed {
			get {
				return mInitialed;
			}
		}

		/// <summary>
		/// Calling this a second time only logs an error, so the GameObject is created once.
		/// </summary>
		public void Init()
		{
			if (mInitialed) 
			{
				Debug.LogError ("!!! Engine already Init");
				return;
			}
			the_gameobject = new GameObject("ZalvaNo");
			mInitialed = true;
		}
	}
}
