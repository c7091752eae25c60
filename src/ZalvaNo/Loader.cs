/*
 * Queues load requests by integer category and runs one coroutine per category that downloads each
 * url with WWW, one at a time, then passes the result to the request's callback. Before queuing,
 * Load redirects an http url to its cached local file when one exists, sends uncached ones to a
 * companion queue -(category+1), and makes a request for a url that is already queued or
 * downloading wait on that download. Tagged results are kept in a cache that Load returns
 * synchronously. Downloaded bytes can be saved under the folder given to Init, which must be
 * called before any Load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ZalvaNo
{
	public class Loader : MonoBehaviour
	{
		private static Loader the_instance;
		
		/// <summary>
		/// Created lazily on the shared engine GameObject, and initializes the engine first if
		/// needed.
		/// </summary>
		public static Loader Instance 
		{
			get 
			{
				if(the_instance == null) 
				{
					if(!Engine.Instance.IsInitialed) 
					{
						Engine.Instance.Init();
					}
					the_instance =  Engine.Instance.GetGameObject().AddComponent<Loader>();
				}
				return the_instance;
			}
		}

		bool mInitialed = false;
		string mSavePath = null;
		/// <summary>
		/// Cached results keyed by url; an entry here makes Load return the data at once and makes
		/// the coroutine skip the download.
		/// </summary>
		Dictionary<string, ManageInfo> mManageDict = new Dictionary<string, ManageInfo>();
		/// <summary>
		/// One queue per category, each drained by its own coroutine started in SpawnCoroutine;
		/// negative keys are companion queues.
		/// </summary>
		Dictionary<int, LoadInfoQueue> mLoadQueues = new Dictionary<int, LoadInfoQueue>();
		public string SavePath {
			get {
				return mSavePath;
			}
		}
		public bool Init(string savePath)
		{
			if (mInitialed) 
			{
				Debug.LogError("!!! Loader Init can Only be called once");
				return false;
			}
			// The trailing slash lets cache paths be built by plain concatenation: "cache" becomes
			// "cache/", and a url path "a/b.png" then maps to "cache/a/b.png".
			mSavePath = savePath.EndsWith("/") ? savePath : savePath + "/";
			mInitialed = true;
			return true;
		}
		
		/// <summary>
		/// Reports whether url is already queued or downloading in category and, if so, stores that
		/// category in the_category. An empty url counts as handled, which makes it skip the cache
		/// lookup in ProcessLocalExist.
		/// </summary>
		private bool IsUrlHandled(string url, int category, ref int the_category)
		{
			if(string.IsNullOrEmpty(url))
				return true;
			
			if(mLoadQueues.ContainsKey(category))
			{
				LoadInfoQueue queue = mLoadQueues[category];
				if(queue.Contains(url))
				{
					the_category = category;
					return true;
				}
				else
					return false;
			}
			return false;
		}

		public object Load(LoadInfo info)
		{
			if(!mInitialed)
			{
				Debug.LogError("!!! Loader Init is Not be called");
				return null;
			}
			
			if(info.Category < 0)
			{
				Debug.LogError("!!! Category must >= 0");
				return null;
			}

			if (!info.ForceLoadOriginURL) 
			{
				int containCategory = info.Category;
				// Checks the requested category first and then its companion, for example 2 and
				// then -3, so a repeat request joins the queue that already holds the url.
				bool isHandled = IsUrlHandled (info.Url, info.Category, ref containCategory)
								|| IsUrlHandled (info.Url, -(info.Category + 1), ref containCategory);
				ProcessLocalExist (info, isHandled, containCategory);
			}

			int category = info.Category;
			
			if(!mLoadQueues.ContainsKey(category))
			{
				bool isSucceed = SpawnCoroutine(category);
				if(!isSucceed)
					return null;
			}

			ManageInfo manageInfo;
			// A cached result is returned directly, and the callback is not invoked.
			if (mManageDict.TryGetValue (info.Url, out manageInfo))
				return manageInfo.data;

			LoadInfoQueue queue = mLoadQueues[category];
			string url = info.Url;

			// A url that is queued or downloading is not queued again; the request waits in
			// RestLoadInfo, and InvokeAll calls it back when that download finishes.
			if (queue.Contains (url)) 
			{
				List<LoadInfo> restLoadInfo = null;
				if(queue.RestLoadInfo.TryGetValue(url, out restLoadInfo))
				{
					restLoadInfo.Add(info);
				}
				else
				{
					restLoadInfo = new List<LoadInfo>();
					restLoadInfo.Add(info);
					queue.RestLoadInfo.Add(url, restLoadInfo);
				}
			}
			else
				queue.Enqueue (info);

			return null;
		}
		
		/// <summary>
		/// Clears both the category and its companion, for example 2 and -3, because Load may have
		/// moved requests from one to the other.
		/// </summary>
		public void ClearQueue(int category)
		{
			LoadInfoQueue queue = null;
			if(mLoadQueues.TryGetValue(category, out queue))
			{
				queue.Clear();
				ClearRestLoadInfo(queue.RestLoadInfo);
			}
			int companionCategory = -(category+1);
			if (mLoadQueues.TryGetValue (companionCategory, out queue)) 
			{
				queue.Clear();
				ClearRestLoadInfo(queue.RestLoadInfo);
			}
		}

		/// <summary>
		/// Drops waiting requests that did not set ClearStillCallback; lists that end up empty stay
		/// in the dictionary.
		/// </summary>
		private void ClearRestLoadInfo(Dictionary<string, List<LoadInfo>> dicts)
		{
			foreach(List<LoadInfo> list in dicts.Values)
			{
				List<LoadInfo> removeList = new List<LoadInfo>();
				for(int i = 0; i < list.Count; i++)
				{
					if(!list[i].ClearStillCallback)
						removeList.Add(list[i]);
				}
				for(int i = 0; i < removeList.Count; i++)
				{
					list.Remove(removeList[i]);
				}
			}
		}
		
		public void ClearAllQueues()
		{
			foreach(LoadInfoQueue queue in mLoadQueues.Values)
			{
				queue.Clear();
				ClearRestLoadInfo(queue.RestLoadInfo);
			}
		}
		
		/// <summary>
		/// With isCleanDontDestroy set, every entry with the tag is removed; otherwise entries
		/// marked DontDestroy are kept. Keys are collected first because a Dictionary cannot be
		/// changed while it is being enumerated.
		/// </summary>
		public void ClearManagedByTag(string tag, bool isCleanDontDestroy)
		{
			List<string> removeList = new List<string>();

			foreach(KeyValuePair<string, ManageInfo> pair in mManageDict)
			{
				ManageInfo info = pair.Value;
				if(isCleanDontDestroy)
				{
					if(info.manageTag == tag)
						removeList.Add(pair.Key);
				}
				else if(info.manageTag == tag && !info.dontDestroy)
				{
					removeList.Add(pair.Key);
				}
			}
			
			for(int i = 0; i < removeList.Count; i++)
			{
				mManageDict.Remove(removeList[i]);
			}
		}
		
		public void ClearAllManaged(bool isCleanDontDestroy)
		{
			if(isCleanDontDestroy)
			{
				mManageDict.Clear();
				return;
			}

			List<string> removeList = new List<string>();
			foreach(KeyValuePair<string, ManageInfo> pair in mManageDict)
			{
				ManageInfo info = pair.Value;
				if(!info.dontDestroy)
					removeList.Add(pair.Key);
			}
			for(int i = 0; i < removeList.Count; i++)
			{
				mManageDict.Remove(removeList[i]);
			}
		}
		
		/// <summary>
		/// Runs forever for one category, taking one request at a time and waiting a frame whenever
		/// the queue is empty. Requests in one category therefore complete in order, while
		/// different categories download concurrently.
		/// </summary>
		private IEnumerator RoutineUpdate(int category)
		{
			LoadInfoQueue queue = null;
			if (!mLoadQueues.TryGetValue (category, out queue)) 
			{
				Debug.LogError("!!! RoutineUpdate Error category = " + category);
				yield break;
			}
			
			while (true) 
			{
				if (queue.Count () > 0)
				{
					LoadInfo info = queue.Dequeue ();
					string url = info.Url;
					ManageInfo manageInfo;
					if (mManageDict.TryGetValue(url, out manageInfo))
					{
						// A cached entry of a different type is skipped without a callback.
						if(manageInfo.type == info.Type)
							InvokeCallback(info.Callback, manageInfo.data, info.Param);
					}
					else
					{
						// Setting CurrentWWWUrl makes Contains report this url as in flight, so
						// Load sends duplicate requests to RestLoadInfo while it downloads.
						queue.IsCancelled = false;
						queue.CurrentWWWUrl = url;
						WWW www = null;
						if (info.Form != null) 
						{
							www = new WWW (url, info.Form);
							yield return www;
						} 
						else 
						{
							www = new WWW (url);
							yield return www;
						}
						queue.CurrentWWWUrl = null;

						// A Clear during the download drops the result unless the request, or one
						// waiting for the same url, asked to be called back anyway.
						List<LoadInfo> restLoadInfo = null;
						if (queue.IsCancelled && !info.ClearStillCallback && !(queue.RestLoadInfo.TryGetValue(url, out restLoadInfo) && restLoadInfo.Exists(r => r.ClearStillCallback))) 
						{
							www.Dispose();
							www = null;
							queue.RestLoadInfo.Remove(url);
						}
						else if (!string.IsNullOrEmpty (www.error) || Is3GLoadFail (www))
						{
							Debug.LogErrorFormat("!!! WWW error {0} url: {1}",www.error ,info.Url);
							www.Dispose();
							www = null;
							InvokeAll(queue, info, null);
						} 
						else 
						{
							// For decoded types the result stays null here, and only the raw bytes
							// are filled in.
							object result = null;
							byte[] theBytes = null;
							SetupPrimitiveData (info, www, ref result, ref theBytes);
							
							www.Dispose();
							www = null;
								
							// The bytes saved are the ones downloaded, before any decoding below.
							if (info.IsSaveFile)
								SaveFile (url, theBytes);

							if (!info.NeedDecode)
								InvokeAll (queue, info, result);
							else if (info.Type == WWWEnum.TEXT)
								InvokeAll (queue, info, result);
							else if (info.Type == WWWEnum.RAW)
							{
								// Decoding happens in place on the downloaded array, which then
								// becomes the result.
								DecryptDataNoAlloc(theBytes);
								result = theBytes;
								InvokeAll(queue, info, result);
							}
							else if (info.Type == WWWEnum.ASSETBUNDLE || info.Type == WWWEnum.MAIN_ASSET || info.Type == WWWEnum.TEXTURE)
							{
								// For decoded bundle, main-asset and texture requests, the decoded
								// bytes are loaded as an AssetBundle; texture and main-asset
								// requests then return the first asset it contains.
								DecryptDataNoAlloc(theBytes);

								AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(theBytes);
								yield return request;
								AssetBundle bundle = request.assetBundle;
								if (info.Type == WWWEnum.ASSETBUNDLE)
								{
									result = bundle;
									
									InvokeAll(queue, info, result);	
								}
								else
								{
									if (bundle != null)
									{
										AssetBundleRequest assetRequest = bundle.LoadAllAssetsAsync();
										yield return assetRequest;
										UnityEngine.Object[] objs = assetRequest.allAssets;
										if (objs != null && objs.Length > 0)
										{
											result = objs[0];
										}
										else
										{
											Debug.LogErrorFormat("assetBundle {0} has NO asset", info.Url);
										}
									}
									InvokeAll (queue, info, result);
									// Unload(false) frees the bundle but keeps the assets already
									// loaded from it, so the result stays usable.
									if (bundle != null)
										bundle.Unload(false);
								}
							}
							// Runs after the callbacks and only on the success path, so failed and
							// cancelled downloads are never cached.
							ProcessManagerTag(info, result);
						}
					}
				}
				else
					yield return null;
			}
		}

		private void ProcessManagerTag(LoadInfo info, object result)
		{
			if(!string.IsNullOrEmpty(info.ManageTag) && result != null)
			{
				ManageInfo manageInfo = new ManageInfo();
				manageInfo.manageTag = info.ManageTag;
				manageInfo.data = result;
				manageInfo.type = info.Type;
				manageInfo.dontDestroy = info.DontDestroy;
				string key = info.Url;
				if(info.IsSaveFile && key.IndexOf("http") == 0)
					key = "file://" + UrlToCachePath(key);
				mManageDict[key] = manageInfo;
			}
		}
		
		/// <summary>
		/// Waiting requests for the same url always receive the same result, because a clear
		/// through Loader has already removed those without ClearStillCallback; the waiting list is
		/// then dropped.
		/// </summary>
		private void InvokeAll(LoadInfoQueue queue, LoadInfo info, object result)
		{
			// A Clear during the download drops this request unless it asked to be called back anyway.
			if (!queue.IsCancelled || info.ClearStillCallback)
				InvokeCallback (info.Callback, result, info.Param);
			
			string url = info.Url;
			List<LoadInfo> restLoadInfo = null;
			
			if (queue.RestLoadInfo.TryGetValue (url, out restLoadInfo)) 
			{
				foreach (LoadInfo restInfo in restLoadInfo) 
				{
					InvokeCallback(restInfo.Callback, result, restInfo.Param);
				}
				restLoadInfo.Clear();
				queue.RestLoadInfo.Remove(url);
			}
		}

		/// <summary>
		/// Bytes are read only when they will be saved, decoded or returned raw. Types that need no
		/// decoding get their result here. For decoded RAW, TEXTURE, ASSETBUNDLE and MAIN_ASSET the
		/// result is left null for RoutineUpdate to build, while TEXT returns the text even when
		/// decoding was requested.
		/// </summary>
		private void SetupPrimitiveData(LoadInfo info, WWW www, ref object result, ref byte[] theBytes)
		{
			if (info.IsSaveFile || info.NeedDecode || info.Type == WWWEnum.RAW) 
			{
				theBytes = www.bytes;
			}
			if (info.Type == WWWEnum.TEXT)
			{
				result = www.text;
				return;
			}
			else if (info.Type == WWWEnum.RAW)
			{
				if(!info.NeedDecode)
				{
					result = theBytes;
					return;
				}
			}
			else if (info.Type == WWWEnum.TEXTURE)
			{
				if(!info.NeedDecode)
				{
					result = www.texture;
					return;
				}
			}
			else if (info.Type == WWWEnum.ASSETBUNDLE)
			{
				if(!info.NeedDecode)
				{
					result = www.assetBundle;
					return;
				}
			}
			else if (info.Type == WWWEnum.MAIN_ASSET)
			{
				if(!info.NeedDecode)
				{
					AssetBundle bundle = www.assetBundle;
					result = bundle != null ? bundle.mainAsset : null;
					// mainAsset is read before Unload(false), which keeps that asset alive while
					// releasing the bundle.
					if (bundle != null)
						bundle.Unload(false);
				}
			}
		}
		/// <summary>
		/// The queue is registered before StartCoroutine because the coroutine looks it up as soon
		/// as its first step runs.
		/// </summary>
		private bool SpawnCoroutine(int category)
		{
			try
			{
				LoadInfoQueue queue = new LoadInfoQueue();
				mLoadQueues[category] = queue;
				StartCoroutine(RoutineUpdate(category));
				return true;
			}
			catch (System.Exception)
			{
				
			}

			return false;
		}

		private void InvokeCallback(LoadCallback callback, object obj, object param)
		{
			if(callback == null )
				return;

			// Callbacks on destroyed objects, or whose Param is a destroyed Unity object, are
			// skipped silently.
			if (ShouldCallbackBeCalled (callback) && ShouldParamNotBeDestroyed (param)) 
			{
				callback(obj, param);
			}
		}

		/// <summary>
		/// Moves the request into the category already handling its url. Otherwise, for an http
		/// url, it switches the request to the cached file, turning off saving because the file
		/// already exists, or moves it to the companion queue, for example from category 0 to -1.
		/// </summary>
		private void ProcessLocalExist(LoadInfo info, bool isHandled, int containCategory)
		{
			if(isHandled)
				info.Category = containCategory;
			else
			{
				string url = info.Url;
				if(url.IndexOf("http") == 0)
				{
					string filePath = UrlToCachePath(url);
					if(File.Exists(filePath))
					{
						info.Url = "file://" + filePath;
						info.IsSaveFile = false;
					}
					else if(info.IsChangeCategory)
					{
						info.Category = -(info.Category + 1);
					}
				}
			}
		}

		public string GetLocalPathFromUrl(string url)
		{
			string path = UrlToCachePath (url);
			if (File.Exists (path))
				return path;
			return "";
		}
		
		private string UrlToCachePath(string url)
		{
			if( url.IndexOf("http") != 0)
			{
				return mSavePath + url.GetHashCode();
			}

			try
			{
				int pathStart = url.IndexOf('/', 8) + 1;
				string path = mSavePath + url.Substring(pathStart);
				if (IsInsideSavePath(path))
					return path;
			}
			catch
			{
			}
			return mSavePath + url.GetHashCode();
		}

		/// <summary>
		/// Compares normalized absolute paths with an ordinal prefix test.
		/// </summary>
		private bool IsInsideSavePath(string path)
		{
			string basePath = Path.GetFullPath(mSavePath);
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(basePath, System.StringComparison.Ordinal);
		}
		
		/// <summary>
		/// On a carrier data connection, a body with "&lt;html&gt;" before "&lt;/html&gt;" is
		/// treated as a failed load.
		/// </summary>
		private bool Is3GLoadFail(WWW www)
		{
			bool ret = false;
			if( Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork &&
			    www.text != null && 
			    www.text.Contains("<html>") && 
			    www.text.Contains("</html>") && 
			    www.text.IndexOf("<html>") < www.text.IndexOf("</html>"))
			{
				ret = true;
			}
			return ret;
		}
		
		private void SaveFile(string url, byte[] bytes)
		{
			string path = UrlToCachePath (url);
			
			// Expects forward slashes; everything before the last '/' is the folder to create.
			string dir = path.Substring(0 ,path.LastIndexOf('/'));
			if(!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			
			File.WriteAllBytes(path, bytes);
		}
		
		/// <summary>
		/// An instance callback whose target is null or a destroyed Unity object (which equals
		/// null) is skipped; a static callback always runs.
		/// </summary>
		private bool ShouldCallbackBeCalled(LoadCallback callback)
		{
			if (callback.Method.IsStatic || (callback.Target != null && !callback.Target.Equals(null))) 
				return true;
			return false;
		}
		
		private bool ShouldParamNotBeDestroyed(object param)
		{
			if(param is UnityEngine.Object)
			{
				UnityEngine.Object obj = param as UnityEngine.Object;
				if(obj == null || (obj != null && obj.Equals(null)))
					return false;
				return true;
			}
			return true;
		}
		
		/// <summary>
		/// One cached result, with the tag and DontDestroy flag used by the Clear methods and the
		/// type that RoutineUpdate checks against.
		/// </summary>
		struct ManageInfo
		{
			public string 	manageTag;
			public object 	data;
			public WWWEnum	type;
			public bool		dontDestroy;
		}
		/// <summary>
		/// Returns a new array in which each byte is reduced by one more for every 512 bytes of
		/// offset: bytes 0 to 511 lose 1, bytes 512 to 1023 lose 2, and the values wrap around as
		/// bytes do.
		/// </summary>
		private static byte[] DecryptData(byte[] input)
		{
			int tmp = 0;
			byte[] ret = new byte[input.Length];
			for (int i = input.Length - 1; i >= 0; i--)
			{
				tmp = (i >> 9) + 1;
				ret[i] = (byte)(input[i] - tmp);
			}
			return ret;
		}
		/// <summary>
		/// Same transform as DecryptData, but it overwrites input instead of allocating a copy.
		/// </summary>
		private static void DecryptDataNoAlloc(byte[] input)
		{
			int tmp = 0;
			for (int i = input.Length - 1; i >= 0; i--)
			{
				tmp = (i >> 9) + 1;
				input[i] = (byte)(input[i] - tmp);
			}
		}
	}
}
