using System.Collections.Generic;
using UnityEngine;
using InterMsg;

/// <summary>
/// Keeps the item-description requests that wait for the server (16151 fills mItemDesp2) and hands
/// each description to its callbacks on the first frame it is there.
/// </summary>
public class EquipUtilHelper : MonoBehaviour
{
    public delegate void GetDespCallBack(InterItemDef itemDef, object param);

    class Waiting
    {
        public int mTypeID;
        public GetDespCallBack mCallBack;
        public object mParam;
    }

    static EquipUtilHelper mInstance;
    readonly List<Waiting> mWaiting = new List<Waiting>();

    public static void Wait(int typeId, GetDespCallBack callBack, object param)
    {
        if (mInstance == null)
            mInstance = new GameObject("EquipUtilHelper").AddComponent<EquipUtilHelper>();
        bool asked = mInstance.mWaiting.Exists(w => w.mTypeID == typeId);
        mInstance.mWaiting.Add(new Waiting { mTypeID = typeId, mCallBack = callBack, mParam = param });
        if (!asked)
            Global.mInterClient.GetItemDesp(typeId);
    }

    void Update()
    {
        for (int i = 0; i < mWaiting.Count; i++)
        {
            Waiting w = mWaiting[i];
            InterItemDef def = EquipUtil.FindDesp(w.mTypeID);
            if (def == null)
                continue;
            mWaiting.RemoveAt(i--);
            // A widget destroyed while it waited gets no callback.
            Object owner = w.mCallBack.Target as Object;
            if (w.mCallBack.Target is Object && owner == null)
                continue;
            w.mCallBack(def, w.mParam);
        }
    }
}
