// Stands in for the world display's floating combat text: a component with nothing to draw.
using UnityEngine;

public class RisingText : MonoBehaviour
{
}
