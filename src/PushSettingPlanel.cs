/*
 * On Start, builds one item per PushContexts entry under the grid and sets its label. It shows ON
 * for a missing key or 1 and OFF for a stored 0, and leaves other values as the prefab has them.
 * Reposition runs once after all items are added.
 */
using UnityEngine;

public class PushSettingPlanel : MonoBehaviour
{
    public GameObject Item_Pre;
    public UIGrid transPreParent;
    // Use this for initialization
    void Start()
    {
        ShowContext();
        
    }
    public void ShowContext()
    {
        for (int i = 0; i < PushContexts.contexts.Length; i++)
        {
            PushSettingItem item = CreatItem();
            item.SetParam(PushContexts.contexts[i]);
            if (!PlayerPrefs.HasKey(PushContexts.contexts[i]) || PlayerPrefs.GetInt(PushContexts.contexts[i]) == 1)
            {
                item.ONObj.gameObject.SetActive(true);
                item.OFFObj.gameObject.SetActive(false);
            }
            else if (PlayerPrefs.HasKey(PushContexts.contexts[i]) && PlayerPrefs.GetInt(PushContexts.contexts[i]) == 0)
            {
                item.ONObj.gameObject.SetActive(false);
                item.OFFObj.gameObject.SetActive(true);
            }
        }
        transPreParent.Reposition();
    }
    public PushSettingItem CreatItem()
    {
        GameObject obj = Instantiate(Item_Pre);
        // SetParent keeps the world position, so local position and scale are reset afterwards.
        obj.transform.SetParent(transPreParent.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        PushSettingItem item = obj.GetComponent<PushSettingItem>();
        return item;
    }
}
