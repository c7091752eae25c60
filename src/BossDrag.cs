/*
 * Pages a clipped boss panel sideways on swipes, keeping all page state in the shared Boss object.
 * OnDrag records the direction of the first drag movement in a touch. OnPress then steps
 * mBOSS.CurPage, sets the edge arrows and clip width, and clears the per-touch flags. Every frame,
 * Update eases the panel position and clip offset toward the current page.
 */
using UnityEngine;
using ZalvaNo;

public class BossDrag : MonoBehaviour {
	
	public Boss mBOSS;
	
	public bool isTouch = false;
	public bool isOnDrag = false;
	public bool isLeft = false;
	public bool isRight = false;
	
	void OnDrag (Vector2 delta) {
		// Only the first drag event of a touch decides the direction. If that first delta is
		// within ±0.5, no direction is set, yet the touch still counts as used.
		if (!isTouch) {
			if (delta.x > 0.5f) {
				isRight = true;
				isOnDrag = true;
			}
			else if (delta.x < -0.5f) {
				isLeft = true;
				isOnDrag = true;
			}
			isTouch = true;
		}
	}
	
	void OnPress () {
		// A leftward swipe advances to the next page and a rightward one goes back, each kept
		// within 0 to Page-1.
		if (mBOSS.CurPage < mBOSS.Page - 1 && isLeft) {
			mBOSS.CurPage += 1;
			mBOSS.BossTran.baseClipRegion = new Vector4 (389f, -24f, 910f, 178f);
		}
		if (mBOSS.CurPage > 0 && isRight) {
			mBOSS.CurPage -= 1;
		}
		if (mBOSS.Page > 1) {
			if (mBOSS.CurPage == 0) {
				mBOSS.RightArrow.SetActive (false);
				mBOSS.LeftArrow.SetActive (true);
				iTween.Stop (mBOSS.RightArrow);
				mBOSS.LeftArrowAnim ();
				// The first page gets a wider clip width (1020 vs 910); every later page the
				// narrower one, so the stride used in Update stays 912.
				mBOSS.BossTran.baseClipRegion = new Vector4 (389f, -24f, 1020f, 178f);
			}
			else if (mBOSS.CurPage == (mBOSS.Page - 1)) {
				mBOSS.LeftArrow.SetActive (false);
				mBOSS.RightArrow.SetActive (true);
				mBOSS.RightArrowAnim ();
				iTween.Stop (mBOSS.LeftArrow);
				mBOSS.BossTran.baseClipRegion = new Vector4 (389f, -24f, 910f, 178f);
			}
			else {
				mBOSS.LeftArrow.SetActive (true);
				mBOSS.RightArrow.SetActive (true);
				mBOSS.LeftArrowAnim ();
				mBOSS.RightArrowAnim ();
			}
		}
		else {
			mBOSS.LeftArrow.SetActive (false);
			mBOSS.RightArrow.SetActive (false);
			iTween.Stop (mBOSS.LeftArrow);
			iTween.Stop (mBOSS.RightArrow);
			mBOSS.BossTran.baseClipRegion = new Vector4 (389f, -24f, 910f, 178f);
		}
		isTouch = false;
		isLeft = false;
		isRight = false;
	}
	
	void Update () {
		// The target x is -(CurPage × (clip width + 2 × softness) + 385). With page 2, width 910
		// and softness 1 that is -2209, approached by a 3 × deltaTime fraction each frame.
		mBOSS.BossTran.transform.localPosition = Vector3.Lerp (mBOSS.BossTran.transform.localPosition, new Vector3 (-(mBOSS.CurPage * (mBOSS.BossTran.baseClipRegion.z + mBOSS.BossTran.clipSoftness.x * 2) + 385), 25, 0), Time.deltaTime * 3);
		mBOSS.BossTran.clipOffset = Vector2.Lerp(mBOSS.BossTran.clipOffset, new Vector2(mBOSS.CurPage * (mBOSS.BossTran.baseClipRegion.z + mBOSS.BossTran.clipSoftness.x * 2) - 5, 0), Time.deltaTime * 3);            
	}
	
	void OnClick(){
		if (isOnDrag) {
			isOnDrag = false;
		}
	}
}
