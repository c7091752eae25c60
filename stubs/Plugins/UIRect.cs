// Stands in for NGUI's UIRect: the base of widgets and panels (anchoring is not simulated).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public void UpdateAnchors() { }
}
