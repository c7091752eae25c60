/*
 * Links one content page's text label and its click collider.
 */
using UnityEngine;

public class BullentinLabel : MonoBehaviour
{
    public UILabel mContent;
    public BoxCollider mCollider;
}
