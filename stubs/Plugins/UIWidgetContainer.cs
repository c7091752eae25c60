// Stands in for NGUI's UIWidgetContainer: the base class of the game's own clickable controls.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }
