// Stands in for NGUI's UIDragScrollView: holds the scroll view that drags on this object would move.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
