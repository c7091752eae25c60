/*
 * Plain data holder for an integer condition type, an integer value and a comparison string.
 */
using UnityEngine;

namespace ZalvaNo
{
	public class AFUICondition
	{
		public int conditionType;
		public int  value;
		public string compareType;
	}
}
