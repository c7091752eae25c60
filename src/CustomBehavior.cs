using UnityEngine;

/// <summary>
/// Base of a menu page: the menu shell calls Requestor with the open message, then Init with its parameter.
/// </summary>
public class CustomBehavior : MonoBehaviour
{
    public virtual void Requestor(FullShieldWindowMsg msg)
    {
    }

    public virtual void Init(object param)
    {
    }
}
