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
		float num = 360f / (float)count;
		for (int i = 0; i < count; i++)
		{
			GameObject gameObject = Object.Instantiate(_gaugePrefabObj);
			gameObject.transform.SetParent(base.gameObject.transform, worldPositionStays: false);
			RectTransform component = gameObject.GetComponent<RectTransform>();
			component.anchoredPosition = new Vector3(6f, 0f, 0f);
			component.rotation = Quaternion.Euler(0f, 0f, num * (float)i + 90f + num);
			component.SetSiblingIndex(i + 3);
			SkillGauge component2 = gameObject.GetComponent<SkillGauge>();
			_gaugeObjs.Add(component2);
		}
	}

	public void SkillOn(int loadedBulletCount, int index)
	{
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
			skillGauge._onImg.gameObject.SetActive(value: true);
			return;
		}
		if (_loadedBulletCount == 0)
		{
			return;
		}
		_skillBulletCharge.gameObject.SetActive(value: true);
		_skillBulletCharge.gameObject.transform.localScale = Vector3.zero;
		_skillBulletCharge.color = new Color(1f, 1f, 1f, 1f);
		SoundManager.Instance.PlaySFXSound("SFX_SkillShotDraw");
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
		float angle = 360f / (float)objCount;
		bool bCheck = false;
		while (true)
		{
			float nowT = (Time.time - startTime) / time;
			float newAngle = Mathf.Lerp(0f, -360f, nowT);
			rTransform.rotation = Quaternion.Euler(0f, 0f, startAngle + newAngle);
			if (!bCheck && Mathf.Abs(newAngle) >= angle * (float)index + angle)
			{
				bCheck = true;
				SkillBulletCharge(index);
				if (_reloadCount < index)
				{
					sg._onImg.gameObject.SetActive(value: false);
				}
			}
			if (Mathf.Abs(newAngle) >= 360f)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		rTransform.rotation = Quaternion.Euler(0f, 0f, angle * (float)index + 90f + angle);
	}

	private void SkillBulletCharge(int index)
	{
		float num = (float)(index + 1) / (float)_gaugeObjs.Count;
		RectTransform component = _skillBulletCharge.gameObject.GetComponent<RectTransform>();
		component.localScale = new Vector3(num + 1f, num + 1f, num + 1f);
		_skillBulletCharge.color = new Color(1f, 1f, 1f, 1f - num);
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
