/*
 * Base for badges. It registers itself with LocalTipManager under ID and triggers a refresh, and
 * unregisters when destroyed. Subclasses override UpdateState to show the pushed count.
 */
using UnityEngine;

public class LocalTipBase : MonoBehaviour
{
    protected LocalTipManager m_ltm;

    public int ID = -1;

    protected virtual void Awake()
    {
        // An ID of -1 means none was set in the scene, so registration waits for Init.
        if (ID != -1)
        {
            LocalTipManager.Instance.RegisterObject(ID, this);
            LocalTipManager.Instance.Refresh(ID);
        }
    }

    public virtual void Init(int id)
    {
        ID = id;
        LocalTipManager.Instance.RegisterObject(id, this);
        LocalTipManager.Instance.Refresh(id);
    }

    void OnDestroy()
    {
        LocalTipManager.Instance.Remove(this);
    }

    public virtual void UpdateState(int state)
    {
    }

    public void SetController(LocalTipManager ltm)
    {
        m_ltm = ltm;
    }

    public virtual int GetState()
    {
        return -1;
    }

}
