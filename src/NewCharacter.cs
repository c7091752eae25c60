using System.Collections.Generic;
using UnityEngine;
using ZalvaNo;

/// <summary>
/// The character-select screen: fills its slots from the server's character list (12305) and
/// keeps which one is selected. An empty slot switches the screen to character creation.
/// </summary>
public class NewCharacter : MonoBehaviour
{
    public enum CharPanelType
    {
        Select,
        Creat,
    }

    public List<Char> mCharSlots = new List<Char>();
    // The job crests' shared effects, warrior, mage and taoist; a slot moves one under itself.
    public GameObject[] JobEffect = new GameObject[3];
    public GameObject mSelectPanel;
    public GameObject mCreatPanel;
    public int SelectChar;
    public CharPanelType mType = CharPanelType.Select;

    void Start()
    {
        MsgDispatch.AddListener(12305, OnCharList);
        InitSlots();
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(12305, OnCharList);
    }

    private void OnCharList(object size)
    {
        InitSlots();
    }

    private void InitSlots()
    {
        SelectChar = 0;
        InitType(CharPanelType.Select);
        for (int i = 0; i < mCharSlots.Count; i++)
            mCharSlots[i].Init();
    }

    public void Char_Click(Char slot)
    {
        SelectChar = slot.mIndex;
        for (int i = 0; i < mCharSlots.Count; i++)
        {
            if (mCharSlots[i].HasChar) mCharSlots[i].ChangeState();
        }
    }

    public void InitType(CharPanelType type)
    {
        mType = type;
        mSelectPanel.SetActive(type == CharPanelType.Select);
        mCreatPanel.SetActive(type == CharPanelType.Creat);
    }
}
