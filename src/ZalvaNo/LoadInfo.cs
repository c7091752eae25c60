/*
 * Describes one load request: the url, the kind of result wanted, a queue category, and flags that
 * control caching, saving, decoding and what happens when its queue is cleared. Loader may rewrite
 * Url and Category before queuing it.
 */
using UnityEngine;

namespace ZalvaNo
{
	public class LoadInfo
	{
		string		url;
		WWWEnum 	type;
		int			category;
		
		public string Url 
		{ 
			set 
			{
				url = value; 
			} 
			get 
			{
				return url;
			}
		}
		public WWWEnum Type { get { return type; } }
		public int Category 
		{ 
			get 
			{
				return category;
			} 
			set
			{
				 category = value;
			} 
		}
		
		public LoadCallback Callback {set; get; }
		public string ManageTag { set; get; }
		public bool DontDestroy {set; get; }
		public bool IsSaveFile { set; get; }
		public object Param { set; get; }
		public bool NeedDecode {set; get;}
		public WWWForm Form { set; get;}
		public bool IsChangeCategory { set; get;}
		public bool ClearStillCallback { set; get;}
		public bool ForceLoadOriginURL { set; get;}
		
		public LoadInfo(string url, WWWEnum type, int category)
		{
			this.url = url;
			this.type = type;
			this.category = category;
			this.Callback = null;
			this.ManageTag = null;
			this.DontDestroy = false;
			this.IsSaveFile = false;
			this.Param = null;
			this.NeedDecode = false;
			this.Form = null;
			// Defaults to true, so an http url with no cached file is moved to the negative
			// companion queue -(category+1).
			IsChangeCategory = true;
			ClearStillCallback = false;
			ForceLoadOriginURL = false;
		}
	}
}
