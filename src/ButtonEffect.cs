using UnityEngine;

/// <summary>
/// The glow on a claim button: shown while the reward can be claimed.
/// </summary>
public class ButtonEffect : MonoBehaviour
{
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
