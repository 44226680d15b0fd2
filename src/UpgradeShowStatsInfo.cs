/*
 * A popup that lists passives in parallel text and icon slots. ShowStatsInfo fills slot i from the
 * i-th passive's localized name, description and icon, then moves the panel to the given local
 * position. Awake and CloseStatsInfo hide it by zeroing alpha and deactivating its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeShowStatsInfo : MonoBehaviour {
	
    public UpgradeController _upgradeController;

    public GameObject _closeButton;
	public CanvasGroup _alpha;
    
    public List<Text> _skillName;
    public List<Text> _skillDesc;
    public List<Image> _skillIcon;

	public List<bool> _skillUnlock;

    private PassiveData tempPassive;

    private void Awake () {
		_alpha.alpha = 0;
		gameObject.SetActive(false);
	}

    public void ShowStatsInfo(List<string> passive, int count, Vector3 position) {
		_alpha.alpha = 1;
        _closeButton.SetActive(true);

        // The passive list must not be longer than the slot lists, or indexing throws
        // ArgumentOutOfRangeException. Slots beyond the passive count keep their earlier contents.
        for (int i = 0; i < passive.Count; ++i) {
            tempPassive = DataManager.Instance.GetPassiveData(passive[i]);

            _skillName[i].text = LocalTextData.GetLocalText(tempPassive._name, DataManager.Instance._languageKey);
			_skillDesc[i].text = LocalTextData.GetLocalText(tempPassive._desc, DataManager.Instance._languageKey);
			_skillIcon[i].sprite = _upgradeController._sprite.GetIconSprite(tempPassive._icon);
		}

        gameObject.transform.localPosition = position;
	}

	public void CloseStatsInfo () {
		_alpha.alpha = 0;
		gameObject.SetActive(false);
        _closeButton.SetActive(false);
    }
}
