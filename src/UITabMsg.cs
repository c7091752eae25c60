/*
 * SimpleTab is a clickable tab that holds an id, a name and a message. OnClick passes all three to
 * every action added through SetAction, and SetState swaps the background sprite between the
 * selected and unselected look. TabParam is a plain bundle of tab settings.
 */
using InterMsg;

using UnityEngine;

public class SimpleTab : MonoBehaviour
{
    System.Action<int, string, string> onClick;

    public UISprite m_buttonBg;
    public UILabel m_buttonLabel;

    int m_id;
    string m_name;
    string m_msg;

    public int ID
    {
        get
        {
            return m_id;
        }
        set
        {
            m_id = value;
        }
    }

    public string Name
    {
        get
        {
            return m_name;
        }
        set
        {
            // Without a label the new name is not stored either, so Name keeps its old value.
            if (m_buttonLabel != null)
            {
                m_name = value;
                m_buttonLabel.text = m_name;
            }
        }
    }

    public string Msg
    {
        get
        {
            return m_msg;
        }
        set
        {
            m_msg = value;
        }
    }

    public void SetAction(System.Action<int, string, string> action)
    {
        // Handlers stack up, so after two SetAction calls each click runs both.
        onClick += action;
    }

    public void SetState(bool isSelect)
    {
        if (isSelect)
            m_buttonBg.spriteName = "zuoan_hong";
        else
            m_buttonBg.spriteName = "zuoan_hei";
    }

    public void Release()
    {
        Destroy(gameObject);
    }

    public void InvokeAction()
    {
        if (onClick != null)
        {
            onClick(ID, Name, Msg);
        }
    }

    void OnClick()
    {
        InvokeAction();
    }
}

public struct TabParam
{
    public int id;
    public string name;
    public string msg;
    public string icon;
    public TabParam(int id, string name, string msg = "", string icon = "")
    {
        this.id = id;
        this.name = name;
        this.msg = msg;
        this.icon = icon;
    }
}
