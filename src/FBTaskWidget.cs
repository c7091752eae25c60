using UnityEngine;

/// <summary>
/// Base of the rows of a dungeon task panel: the panel hands each row its line of content.
/// </summary>
public class FBTaskWidget : MonoBehaviour
{
    public virtual void SetData(string content)
    {
    }
}
