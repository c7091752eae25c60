// Stands in for NGUI's UIAnchor: the object the game places relative to; it does not move it.
using UnityEngine;

public class UIAnchor : MonoBehaviour { }
