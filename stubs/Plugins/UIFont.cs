// Stands in for NGUI's UIFont: a bitmap font asset; no glyph data is kept.
using UnityEngine;

public class UIFont : MonoBehaviour { }
