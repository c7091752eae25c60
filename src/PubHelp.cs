using UnityEngine;

/// <summary>
/// The shared help window (prefab UI/PubHelp under the UI root): a title and a text in a frame of
/// the given size, above the pages at the given depth; a click closes it.
/// </summary>
public class PubHelp : MonoBehaviour
{
    public UILabel Title;
    public UILabel Text;
    public UISprite Background;
    public UIPanel Panel;

    static PubHelp mInstance;

    public static PubHelp Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = Instantiate(Resources.Load("UI/PubHelp", typeof(GameObject))) as GameObject;
                go.name = "PubHelp";
                go.transform.parent = Global.mUIReceive.transform;
                go.transform.localScale = Vector3.one;
                mInstance = go.GetComponent<PubHelp>();
            }
            return mInstance;
        }
    }

    /// <summary>Shows the help; style names the frame's look, of which there is one.</summary>
    public void ShowHelp(string title, string text, int depth, string style, int width, int height)
    {
        Title.text = title;
        Text.text = text;
        Panel.depth = depth;
        Background.width = width;
        Background.height = height;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
