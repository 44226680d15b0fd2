/*
 * Draws a ring of skill gauge segments and animates them when skill shots are reloaded. InitGauge
 * builds the ring once and fills _gaugeObjs, which every later method indexes by position. SkillOn
 * either lights one segment or, at a zero slot, starts one SkillLoad coroutine per segment. As
 * each segment passes its own threshold, SkillBulletCharge grows and fades the charge image.
 * _reloadCount and _playAnimation carry state from SkillOn into those coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillGaugeController : MonoBehaviour
{
	public Image _skillBulletCharge;

	public GameObject _gaugePrefabObj;

	private int _reloadCount;

	private int _loadedBulletCount;

	private bool _playAnimation;

	public List<SkillGauge> _gaugeObjs = new List<SkillGauge>();

	public void InitGauge(int count)
	{
		// Segment i sits at angle*i + 90 + angle degrees. With count 6, angle is 60, so segment 0
		// sits at 150° and segment 1 at 210°. SkillLoad snaps back to this same formula when it
		// finishes.
		float angle = 360f / count;
		for (int i = 0; i < count; i++)
		{
			GameObject gaugeObj = Object.Instantiate(_gaugePrefabObj);
			gaugeObj.transform.SetParent(gameObject.transform, worldPositionStays: false);
			RectTransform rectTransform = gaugeObj.GetComponent<RectTransform>();
			rectTransform.anchoredPosition = new Vector3(6f, 0f, 0f);
			rectTransform.rotation = Quaternion.Euler(0f, 0f, angle * i + 90f + angle);
			// Offsetting by 3 keeps the segments after the first three children of this object.
			rectTransform.SetSiblingIndex(i + 3);
			SkillGauge skillGauge = gaugeObj.GetComponent<SkillGauge>();
			_gaugeObjs.Add(skillGauge);
		}
	}

	public void SkillOn(int loadedBulletCount, int index)
	{
		// The slot is 1-based. After this decrement, a value of 0 or more lights that segment;
		// out-of-range slots are ignored. -1 falls through to the reload animation, which only
		// starts if loadedBulletCount is non-zero.
		index--;
		_reloadCount = index;
		_loadedBulletCount = loadedBulletCount;
		if (index >= 0)
		{
			if (index >= _gaugeObjs.Count)
			{
				return;
			}
			SkillGauge skillGauge = _gaugeObjs[index];
			skillGauge._onImg.gameObject.SetActive(true);
			return;
		}
		if (_loadedBulletCount == 0)
		{
			return;
		}
		_skillBulletCharge.gameObject.SetActive(true);
		_skillBulletCharge.gameObject.transform.localScale = Vector3.zero;
		_skillBulletCharge.color = new Color(1f, 1f, 1f, 1f);
		SoundManager.Instance.PlaySFXSound("SFX_SkillShotDraw");
		// The flag stops a second SkillOn from stacking coroutines. The last segment clears it in
		// SkillBulletCharge.
		if (!_playAnimation)
		{
			_playAnimation = true;
			for (int i = 0; i < _gaugeObjs.Count; i++)
			{
				StartCoroutine("SkillLoad", i);
			}
		}
	}

	private IEnumerator SkillLoad(int index)
	{
		SoundManager.Instance.PlaySFXSound("SFX_SkillShotReload");
		float time = 0.5f;
		float startTime = Time.time;
		SkillGauge sg = _gaugeObjs[index];
		RectTransform rTransform = sg.GetComponent<RectTransform>();
		float startAngle = rTransform.localEulerAngles.z;
		int objCount = _gaugeObjs.Count;
		float angle = 360f / objCount;
		bool isCharged = false;
		while (true)
		{
			// nowT is not clamped, but Mathf.Lerp clamps it, so the sweep stops at -360° after 0.5
			// s.
			float nowT = (Time.time - startTime) / time;
			float newAngle = Mathf.Lerp(0f, -360f, nowT);
			rTransform.rotation = Quaternion.Euler(0f, 0f, startAngle + newAngle);
			// A segment fires once its sweep passes angle*(index+1). With 6 segments, index 2
			// fires at 180°, 0.25 s in. Segments above _reloadCount switch their on image off at
			// that moment.
			if (!isCharged && Mathf.Abs(newAngle) >= angle * index + angle)
			{
				isCharged = true;
				SkillBulletCharge(index);
				if (_reloadCount < index)
				{
					sg._onImg.gameObject.SetActive(false);
				}
			}
			if (Mathf.Abs(newAngle) >= 360f)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		rTransform.rotation = Quaternion.Euler(0f, 0f, angle * index + 90f + angle);
	}

	private void SkillBulletCharge(int index)
	{
		// With 6 segments, index 2 gives a rate of 0.5, so the scale is 1.5 and the alpha 0.5.
		// Later segments make the image larger and fainter.
		float chargeRate = (float)(index + 1) / _gaugeObjs.Count;
		RectTransform rectTransform = _skillBulletCharge.gameObject.GetComponent<RectTransform>();
		rectTransform.localScale = new Vector3(chargeRate + 1f, chargeRate + 1f, chargeRate + 1f);
		_skillBulletCharge.color = new Color(1f, 1f, 1f, 1f - chargeRate);
		// The check uses integer division, so with 6 segments the display refresh happens at index
		// 2.
		if (index == _gaugeObjs.Count / 3)
		{
			Reset();
		}
		if (index == _gaugeObjs.Count - 1)
		{
			_playAnimation = false;
		}
	}

	private void Reset()
	{
		GameManager.Instance.DisplayLoadedSkillBullet();
	}
}
