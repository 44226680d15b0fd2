/*
 * Shows one passive skill as a popup: ShowInfo registers it, places it 34 local units above the
 * given transform and fills localized name, description and icon; OnCloseInfo unregisters and
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillInfo : MonoBehaviour {
	public GameObject _closeButton;

	public Text _skillName;
	public Text _skillDesc;
	public Image _skillIcon;

	public void ShowInfo( PassiveData passive, Transform position ){
		PopupManager.Instance._currentActivePopUp.Add (gameObject);
        _closeButton.SetActive(true);
		SoundManager.Instance.PlaySFXSound( "SFX_quest_paper" );
		transform.position = position.position;
		transform.localPosition += Vector3.up * 34;
		_skillIcon.sprite = PassiveManager.Instance._sprite._skillOn [passive._index];
		_skillDesc.text = LocalTextData.GetLocalText( passive._desc, DataManager.Instance._languageKey );
		_skillName.text = LocalTextData.GetLocalText( passive._name, DataManager.Instance._languageKey );
	}

	public void OnCloseInfo(){
		PopupManager.Instance._currentActivePopUp.Remove (gameObject);
        _closeButton.SetActive(false);
        gameObject.SetActive(false);
	}

}
