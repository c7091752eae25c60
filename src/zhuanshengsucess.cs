/*
 * Plays the rebirth success effect and then closes itself. It closes "afmenu" if a window named
 * "转生使者" is open. After 0.2 seconds the title scales in, then moves upward. After mDestroyTime
 * seconds, every particle's "_TintColor" alpha drops by 0.05 per frame until none is above zero.
 * Then the title tween stops and the success prefab closes.
 */
using ZalvaNo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class zhuanshengsucess : MonoBehaviour
{
	public GameObject mLevelTitle;

	public float mDestroyTime = 3f;

	public List<GameObject> mParticle = new List<GameObject>();

	private void Start()
	{
		base.gameObject.transform.localPosition = new Vector3(22f, -349f, -40f);
		if (AfWindowMgr.Instance.isOpen("转生使者"))
		{
			AFUIManager.GetInstance().Close("afmenu");
		}
		base.StartCoroutine(this.DelayDestroy());
		// "delay" and "RemoveLevelTitle" are called by name, so renaming those methods silently
		// breaks the animation.
		base.Invoke("delay", 0.2f);
	}

	private void delay()
	{
		this.mLevelTitle.SetActive(true);
		iTween.ScaleTo(this.mLevelTitle, iTween.Hash(new object[]
		{
			"scale",
			Vector3.one,
			"time",
			0.4f,
			"islocal",
			true,
			"EaseType",
			iTween.EaseType.easeOutBack,
			"oncomplete",
			"RemoveLevelTitle",
			"oncompleteTarget",
			base.gameObject
		}));
	}

	private IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(this.mDestroyTime);
		base.StartCoroutine(this.ScaleHander());
	}

	private IEnumerator ScaleHander()
	{
		bool handering = true;
		float offset = 0.05f;
		while (handering)
		{
			// The loop ends on the first frame where no alpha is still above zero. An alpha
			// starting at 1 needs 20 frames.
			handering = false;
			for (int i = 0; i < this.mParticle.Count; i++)
			{
				if (this.mParticle[i].GetComponent<Renderer>().material.GetColor("_TintColor").a > 0f)
				{
					Color value = this.mParticle[i].GetComponent<Renderer>().material.GetColor("_TintColor") - new Color(0f, 0f, 0f, offset);
					this.mParticle[i].GetComponent<Renderer>().material.SetColor("_TintColor", value);
					if (this.mParticle[i].GetComponent<Renderer>().material.GetColor("_TintColor").a > 0f)
					{
						handering = true;
					}
				}
			}
			yield return null;
		}
		iTween.Stop(this.mLevelTitle);
		AFUIManager.GetInstance().Close("zhuanshengsuccessprefab");
	}

	private void RemoveLevelTitle()
	{
		iTween.MoveTo(this.mLevelTitle, iTween.Hash(new object[]
		{
			"position",
			new Vector3(-22f, 900f, 0f),
			"time",
			0.6f,
			"islocal",
			true,
			"EaseType",
			iTween.EaseType.linear,
			"delay",
			1f
		}));
	}
}
