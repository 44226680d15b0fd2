/*
 * Fills and positions the weapon info popup with the gun image, name, damage, description and up
 * to one row per skill. ShowInfo registers the popup in PopupManager's active list and OnCloseInfo
 * removes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemInfo : MonoBehaviour
{
	public GameObject _closeButton;

	public RectTransform _thisTransform;

	public Image _gunImage;

	public Text _weaponName;

	public Text _weaponDamage;

	public Text _weaponDesc;

	public Text _weaponNoSkill;

	public List<Text> _skillName;

	public List<Image> _skillIcon;

	public List<Text> _skillDesc;

	public List<GameObject> _skillObj;

	public void ShowInfo(Sprite image, string name, string desc, float damage, List<string> passive, Transform position, bool isCurrentWeapon)
	{
		PopupManager.Instance._currentActivePopUp.Add(base.gameObject);
		_thisTransform = GetComponent<RectTransform>();
		_closeButton.SetActive(value: true);
		float x = position.position.x;
		// The popup first takes the anchor's world x and then a fixed local y of -331. For a shop
		// card it opens toward screen centre: an anchor right of the world origin gets a right
		// pivot and moves 0.1 left, and otherwise it gets a left pivot and moves 1.35 right. The
		// current weapon uses a top-centre pivot at a fixed local position.
		base.transform.position = new Vector3(x, -0.4f, 0f);
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, -331f, 0f);
		if (!isCurrentWeapon)
		{
			if (x > 0f)
			{
				base.transform.position += Vector3.right * -0.1f;
				_thisTransform.pivot = new Vector2(1f, 0f);
			}
			else
			{
				_thisTransform.pivot = new Vector2(0f, 0f);
				base.transform.position += Vector3.left * -1.35f;
			}
		}
		else
		{
			_thisTransform.pivot = new Vector3(0.5f, 1f);
			base.transform.localPosition = new Vector3(-28.8f, 330f, 0f);
		}
		_gunImage.sprite = image;
		_weaponName.text = name;
		// A damage of 0 leaves the damage text empty.
		if (damage != 0f)
		{
			_weaponDamage.text = damage + " DMG";
		}
		else
		{
			_weaponDamage.text = string.Empty;
		}
		_weaponDesc.text = LocalTextData.GetLocalText(desc, DataManager.Instance._languageKey);
		if (passive.Count == 0)
		{
			for (int i = 0; i < _skillObj.Count; i++)
			{
				_skillObj[i].SetActive(value: false);
			}
			return;
		}
		// The loop runs over _skillObj, so _skillIcon, _skillName and _skillDesc need at least as
		// many entries. Rows beyond the passive count are hidden.
		for (int j = 0; j < _skillObj.Count; j++)
		{
			if (j >= passive.Count)
			{
				_skillIcon[j].gameObject.SetActive(value: false);
				_skillName[j].gameObject.SetActive(value: false);
				_skillDesc[j].gameObject.SetActive(value: false);
				_skillObj[j].SetActive(value: false);
				continue;
			}
			_skillIcon[j].gameObject.SetActive(value: true);
			_skillName[j].gameObject.SetActive(value: true);
			_skillDesc[j].gameObject.SetActive(value: true);
			_skillObj[j].SetActive(value: true);
			PassiveData passiveData = DataManager.Instance.GetPassiveData(passive[j]);
			_skillIcon[j].sprite = PassiveManager.Instance._sprite._skillOn[passiveData._index];
			_skillName[j].text = LocalTextData.GetLocalText(passiveData._name, DataManager.Instance._languageKey);
			_skillDesc[j].text = LocalTextData.GetLocalText(passiveData._desc, DataManager.Instance._languageKey);
		}
	}

	public void OnCloseInfo()
	{
		PopupManager.Instance._currentActivePopUp.Remove(base.gameObject);
		_closeButton.SetActive(value: false);
		base.gameObject.SetActive(value: false);
	}
}
