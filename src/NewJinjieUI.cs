/*
 * Groups the advance window's scene references in one serializable class, so the Inspector fills
 * them and the window reads them; it holds no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parts of the advance window (NewJinjie) that its prefab gives it.
/// </summary>
[System.Serializable]
public class NewJinjieUI
{
    public Transform StuffItemTran;
    public RewardItem StuffItemPrefab;
    public Transform RightItemsTran;
    public GameObject RightItemPrefab;
    /// <summary>
    /// The lists start empty rather than null, so rows can be added at once without a null check.
    /// </summary>
    public List<NewJinjietem> RightEquips = new List<NewJinjietem>();
    public RewardItem leftItem;
    public RewardItem rightItem;
    public GameObject SelectedEffect;
    public Transform LeftParamTran;
    public Transform RightParamTran;
    public List<Transform> LeftAll = new List<Transform>();
    public List<Transform> RightIAll = new List<Transform>();
    public List<UILabel> curAtt = new List<UILabel>();
    public List<UILabel> nextAtt = new List<UILabel>();
    public List<GameObject> Arrows = new List<GameObject>();
    public GameObject Texiao;
    public AudioSource mAudioSource;
}
