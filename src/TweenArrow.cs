/*
 * A bobbing arrow with a tip box that flashes briefly when clicked. The arrow tweens along local x
 * to the field x and back in a 0.3-second ping-pong loop. A click shows the box at double size and
 * shrinks it to normal over 0.25 s, then ScaleOver stops its tweens and hides it again.
 */
using UnityEngine;

public class TweenArrow : MonoBehaviour {

    public int x;
    public GameObject TipsKuang;
	// Use this for initialization
	void Start () {
        TipsKuang.gameObject.SetActive(false);
        iTween.MoveTo(gameObject, iTween.Hash("x",x, "islocal", true, "easeType", iTween.EaseType.linear, "loopType", "pingPong", "time", .3f));
	}
    public void BG_Click()
    {
        TipsKuang.gameObject.SetActive(true);
        TipsKuang.transform.localScale = new Vector3(2,2,1);
        // The "oncompletetarget" entry makes iTween call ScaleOver on this object rather than on
        // TipsKuang.
        iTween.ScaleTo(TipsKuang.gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", .25f, "EaseType", iTween.EaseType.linear , "oncomplete", "ScaleOver", "oncompletetarget", this.gameObject));
    }

    public void ScaleOver()
    {
        iTween.Stop(TipsKuang.gameObject);
        TipsKuang.gameObject.SetActive(false);
    }
	
}
