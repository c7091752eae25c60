/*
 * Base Unity component with an empty, overridable initialization hook taking one untyped argument.
 */
using UnityEngine;

namespace ZalvaNo
{
	public class AFUI : MonoBehaviour 
	{
		public virtual void AFUIInit (object param)
		{
		}

	}
}
