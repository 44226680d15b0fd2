/*
 * Draws one step marker in a stat's upgrade row, either a normal step or a skill unlock.
 * UpgradeStatsInfo calls SetItem for each marker. SetItem chooses the animation, stores the
 * marker's type and then sets _lock, whose setter redraws the sprite. Skill markers also keep one
 * icon-light animator per passive index and can open the skill info panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeStatsItem : MonoBehaviour
{
	public ParticleSystem _bigParticle;

	public ParticleSystem _smallParticle;

	public UpgradeItemSprite _itemSprite;

	public SkillInfo _info;

	public Image _sprite;

	private PassiveData _passive;

	public Animator _ani;

	public E.UPGRADETYPE _type;

	private E.STATSTYPE statstype;

	private int _index;

	private string _unlockPassive;

	/// <summary>
	/// True means the step is bought. Its on sprites are shown when the flag is true.
	/// </summary>
	[SerializeField]
	private bool __lock;

	/// <summary>
	/// This caches icon-light animators by passive index, so one is created per passive rather than
	/// on every redraw.
	/// </summary>
	private Dictionary<int, Animator> _iconlights = new Dictionary<int, Animator>();

	public bool _lock
	{
		get
		{
			return this.__lock;
		}
		set
		{
			this.__lock = value;
			switch (_type)
			{
			case E.UPGRADETYPE.SKILL:
				SetSkillSprite();
				break;
			case E.UPGRADETYPE.NORMAL:
				SetNormalSprite();
				break;
			}
		}
	}

	public void SetItem(UpgradeStatsInfo info, E.UPGRADETYPE type, E.STATSTYPE stats, bool islock, int index, string passive = "null", bool upgrade = false, bool OnEnable = true)
	{
		_itemSprite = PassiveManager.Instance._sprite;
		// Only a passive name other than the literal "null" loads a passive. Skill markers depend
		// on this, because SetSkillSprite reads _passive.
		if (string.Compare(passive, "null") != 0)
		{
			_passive = DataManager.Instance.GetPassiveData(passive);
		}
		if (upgrade)
		{
			// This check compares the new flag against the old _lock before _lock is assigned
			// below. The Upgrade trigger fires only when a step becomes bought after a purchase,
			// not when the panel is enabled.
			if (islock && !_lock && !OnEnable)
			{
				_ani.SetTrigger("Upgrade");
				if (type == E.UPGRADETYPE.SKILL)
				{
					SoundManager.Instance.PlaySFXSound("SFX_unlockSkill");
				}
			}
			else
			{
				_ani.SetTrigger("Idle");
			}
		}
		else
		{
			_ani.SetTrigger("Idle");
		}
		_index = index;
		// _type is set before _lock because the _lock setter chooses the sprite by _type.
		_type = type;
		statstype = stats;
		_lock = islock;
		// The x position is read from info._xSpace at call time, so it depends on how far
		// SetCurrent's layout has run.
		base.transform.localPosition = new Vector3(info._xSpace, 0f, 0f);
	}

	private void SetSkillSprite()
	{
		if (!_iconlights.ContainsKey(_passive._index))
		{
			GameObject iconLight = Object.Instantiate(_itemSprite._iconLight, Vector3.zero, Quaternion.identity);
			iconLight.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			iconLight.transform.localPosition = new Vector3(0f, 0f, 0f);
			iconLight.transform.SetParent(_sprite.gameObject.transform, worldPositionStays: false);
			Animator iconLightAnimator = iconLight.GetComponent<Animator>();
			_iconlights.Add(_passive._index, iconLightAnimator);
		}
		// Each passive index starts its Idle state at a fixed time offset between 0 and 0.4 s.
		// Indices not listed here are not restarted.
		if (_passive._index == 8)
		{
			_iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0f);
		}
		else if (_passive._index == 5 || _passive._index == 7)
		{
			_iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0.1f);
		}
		else if (_passive._index == 2 || _passive._index == 4 || _passive._index == 6)
		{
			_iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0.2f);
		}
		else if (_passive._index == 1 || _passive._index == 3)
		{
			_iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0.3f);
		}
		else if (_passive._index == 0)
		{
			_iconlights[_passive._index].PlayInFixedTime("Idle", -1, 0.4f);
		}
		if (!_lock)
		{
			_sprite.sprite = _itemSprite._skillOff[_passive._index];
		}
		else
		{
			_sprite.sprite = _itemSprite._skillOn[_passive._index];
		}
		// Skill markers get a fixed 65x65 size, while normal markers use the native size of their
		// sprite.
		GetComponent<RectTransform>().sizeDelta = new Vector2(65f, 65f);
	}

	private void SetNormalSprite()
	{
		if (!_lock)
		{
			_sprite.sprite = _itemSprite._offUpgrade;
			_sprite.SetNativeSize();
		}
		else
		{
			_sprite.sprite = _itemSprite._onUpgradelist[(int)statstype];
			_sprite.SetNativeSize();
		}
	}

	public void OnShowInfo()
	{
		if (_type != E.UPGRADETYPE.SKILL)
		{
			return;
		}
		_info.gameObject.SetActive(value: true);
		_info.ShowInfo(_passive, base.transform);
	}

	private PassiveData GetPassiveData()
	{
		return DataManager.Instance.GetPassiveData(_unlockPassive);
	}
}
