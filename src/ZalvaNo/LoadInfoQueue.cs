/*
 * Per-category FIFO of pending requests, with the url currently downloading and, for each url, the
 * extra requests waiting on the same download. Contains counts both queued and in-flight urls,
 * which lets Loader avoid fetching a url twice.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZalvaNo
{
	public class LoadInfoQueue
	{
		Queue<LoadInfo> mQueue = new Queue<LoadInfo>();
		public Dictionary<string, List<LoadInfo>> RestLoadInfo = new Dictionary<string, List<LoadInfo>>();
		public bool IsLoadDone {set{mIsLoadDone = value;}}

		bool mIsLoadDone;
		public bool IsCancelled {set; get; }
		public bool IsInMiddleWWW
		{
			get
			{
				return CurrentWWWUrl != null;
			}
		}
		public string CurrentWWWUrl { set; get; }
		public LoadInfoQueue()
		{
			IsLoadDone = true;
			IsCancelled = false;
		}
		
		public void Enqueue(LoadInfo info)
		{
			mQueue.Enqueue(info);
		}
		
		public LoadInfo Dequeue()
		{
			return mQueue.Dequeue();
		}

		public void Clear()
		{
			// A download in progress cannot be stopped, so it is flagged instead and Loader drops
			// its result when it finishes.
			if (IsInMiddleWWW) 
				IsCancelled = true;

			// Requests with ClearStillCallback survive the clear and keep their original order.
			List<LoadInfo> ls = new List<LoadInfo>();
			while(mQueue.Count > 0)
			{
				LoadInfo info = mQueue.Dequeue();
				if(info.ClearStillCallback)
					ls.Add(info);
			}
			mQueue.Clear();
			int count = ls.Count;
			for(int i = 0; i < count; i++)
			{
				mQueue.Enqueue(ls[i]); 
			}
			ls.Clear();
			ls = null;
		}
		
		public int Count()
		{
			return mQueue.Count;
		}
		
		public bool Contains(string url)
		{
			if(url == null)
				return false;
			if(url == CurrentWWWUrl)
				return true;
			foreach(LoadInfo info in mQueue)
			{
				if(info.Url == url)
					return true;
			}
			return false;
		}
	}
}
