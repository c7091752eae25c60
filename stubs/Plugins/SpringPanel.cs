// Stands in for NGUI's SpringPanel: the game only finds and removes it; it moves nothing.
using UnityEngine;

public class SpringPanel : MonoBehaviour { }
