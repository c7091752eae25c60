// Stands in for the world display's frame animation: a component with nothing to draw.
using UnityEngine;

public class AFFrameAnimation : MonoBehaviour
{
}
