// Stands in for NGUI's UIAtlas: a sprite atlas asset; no sprite data is kept.
using UnityEngine;

public class UIAtlas : MonoBehaviour { }
