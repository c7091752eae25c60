/*
 * Plain data record of name, depth and path, with condition and parent-name lists that start out
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZalvaNo
{	
	public class AFUIData 
	{
		public string name;
		public int depth;
		public string path;
		public List<AFUICondition> conditionList = new List<AFUICondition>();
		public List<string> parentList = new List<string>();

	}
}
