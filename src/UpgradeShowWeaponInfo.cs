/*
 * Shows a detail popup for a weapon entry, sized and placed by how many passives the weapon has.
 * ShowWeaponData restarts the SetWeaponPos coroutine, which makes the popup visible, lays it out
 * and fills the skill rows through SetWeaponVector, then copies the entry's description, damage,
 * name and current image. Closing only clears alpha and the close button, leaving the popup
 * objects active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UpgradeShowWeaponInfo : MonoBehaviour {

    public GameObject _weaponInfo;
    public GameObject _weaponSkillOneInfo;
    public GameObject _weaponSkillTwoInfo;
    public RectTransform _popUpRect;
    public CanvasGroup _alpha;

    private int Test;

    private PassiveData weaponPassiveOne;
    private PassiveData weaponPassiveTwo;

    public Image _itemSprite;
    public Text _itemName;
    public Text _itemDMG;
    public Text _itemDesc;
    
    public Image _skillOneSprite;
    public Text _skillOneName;
    public Text _skillOneDesc;

    public Image _skillTwoSprite;
    public Text _skillTwoName;
    public Text _skillTwoDesc;

    public GameObject _CloseButton;

    /// <summary>
    /// Popup heights for zero, one and two passives. The width delta stays 0 in every case.
    /// </summary>
    private static float WEAPON_NONE_SKILL = 100;
    private static float WEAPON_ONE_SKILL = 260;
    private static float WEAPON_TWO_SKILL = 397;
    
    /// <summary>
    /// Upward offsets from the item's position for zero, one and two passives, matched by count to
    /// the heights above.
    /// </summary>
    private static float WEAPON_NONE_POS = 16.2f;
    private static float WEAPON_ONE_POS = 56.5f;
    private static float WEAPON_TWO_POS = 108.4f;

    /// <summary>
    /// Shifts every popup to the right of the item.
    /// </summary>
    private static float WEAPON_XPOS = 30;

    private void Awake () {
        _alpha.alpha = 0;
	}

    /// <summary>
    /// Stopping by name first makes a repeated click restart the coroutine instead of running two
    /// copies. The string form of StopCoroutine only stops coroutines started with the same string.
    /// </summary>
    public void ShowWeaponData (UpgradeItemInfo item) {
        StopCoroutine("SetWeaponPos");
        StartCoroutine("SetWeaponPos", item);
    }
    
    /// <summary>
    /// Ends with yield break and never waits, so all of its work finishes during the StartCoroutine
    /// call.
    /// </summary>
    public IEnumerator SetWeaponPos (UpgradeItemInfo item) {
        _alpha.alpha = 1;
        _CloseButton.SetActive(true);

		SetWeaponVector(item, item.gameObject.transform.localPosition);

        _itemDesc.text = item._itemDesc;
        _itemDMG.text = item._itemDamage + " DMG";
        _itemName.text = item._itemName;
        _itemSprite.sprite = item._itemImage.sprite;

        yield break;
    }

    /// <summary>
    /// newVector is a copy of the item's local position. For example, an item at (100, 40) with one
    /// passive puts the popup at (130, 96.5) with height 260. A passive count above two leaves
    /// visibility and size unchanged and only shifts x.
    /// </summary>
    public void SetWeaponVector (UpgradeItemInfo item, Vector3 newVector) {
		newVector.x += WEAPON_XPOS;

        switch (item._itemPassive.Count) {
            case 0:
                _weaponInfo.SetActive(true);
                _weaponSkillOneInfo.SetActive(false);
                _weaponSkillTwoInfo.SetActive(false);

                newVector.y += WEAPON_NONE_POS;
                _popUpRect.sizeDelta = new Vector2(0, WEAPON_NONE_SKILL);
                break;

            case 1:
                _weaponInfo.SetActive(true);
                _weaponSkillOneInfo.SetActive(true);
                _weaponSkillTwoInfo.SetActive(false);

                newVector.y += WEAPON_ONE_POS;

                weaponPassiveOne = DataManager.Instance.GetPassiveData(item._itemPassive[0]);

                _skillOneSprite.sprite = item._upgradeController._sprite.GetIconSprite(weaponPassiveOne._icon);
                _skillOneDesc.text = LocalTextData.GetLocalText(weaponPassiveOne._desc, DataManager.Instance._languageKey);
                _skillOneName.text = LocalTextData.GetLocalText(weaponPassiveOne._name, DataManager.Instance._languageKey);
                
                _popUpRect.sizeDelta = new Vector2(0, WEAPON_ONE_SKILL);
                break;

             case 2:
                _weaponInfo.SetActive(true);
                _weaponSkillOneInfo.SetActive(true);
                _weaponSkillTwoInfo.SetActive(true);

                newVector.y += WEAPON_TWO_POS;

                _popUpRect.sizeDelta = new Vector2(0, WEAPON_TWO_SKILL);

                weaponPassiveOne = DataManager.Instance.GetPassiveData(item._itemPassive[0]);

                _skillOneSprite.sprite = item._upgradeController._sprite.GetIconSprite(weaponPassiveOne._icon);
                _skillOneDesc.text = LocalTextData.GetLocalText(weaponPassiveOne._desc, DataManager.Instance._languageKey);
                _skillOneName.text = LocalTextData.GetLocalText(weaponPassiveOne._name, DataManager.Instance._languageKey);

                weaponPassiveTwo = DataManager.Instance.GetPassiveData(item._itemPassive[1]);

                _skillTwoSprite.sprite = item._upgradeController._sprite.GetIconSprite(weaponPassiveTwo._icon);
                _skillTwoDesc.text = LocalTextData.GetLocalText(weaponPassiveTwo._desc, DataManager.Instance._languageKey);
                _skillTwoName.text = LocalTextData.GetLocalText(weaponPassiveTwo._name, DataManager.Instance._languageKey);
                break;

            default:
                break;
        }

		// The item's local coordinates, after the offsets, become the popup's local position.
		_popUpRect.localPosition = newVector;
    }

    public void OnCloseShowInfo () {
        _CloseButton.SetActive(false);
        _alpha.alpha = 0;
    }
}
