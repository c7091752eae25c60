using UnityEngine;

/// <summary>
/// The first-recharge gift page ("首充礼包") the activity window shows as a local panel.
/// </summary>
public class ChaoZhiHaoLi : MonoBehaviour
{
}
