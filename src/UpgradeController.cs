using UnityEngine;
using UnityEngine.UI;

// 예전 업그레이드 화면 (UpgradeItemInfo, UpgradeShowStatsInfo, UpgradeShowWeaponInfo, UpgradeStats 가 쓴다).
// 고른 무기와 그 정보 칸, 정보 창을 들고 있고 CalculateAll 로 총 능력치를 보여 준다.
public class UpgradeController : MonoBehaviour
{
	public UpgradeItemSprite _sprite;

	public UpgradeItemInfo _currentItem;

	//고른 무기 정보
	public Text _showInfoDmg;
	public Text _showInfoName;
	public Image _showInfoSprite;
	public Image _showInfoSkillOne;
	public Image _showInfoSkillTwo;

	public UpgradeShowWeaponInfo _showWeaponInfo;
	public UpgradeShowStatsInfo _showStatsInfo;

	//총 능력치
	public Text _userAtkText;
	public Text _userDefText;
	public Text _userSpdText;
	public Text _userCriText;

	//기본 능력치 + 업그레이드 레벨 x 증가량 (+ 무기 데미지), 패시브 배율을 곱한다.
	public void CalculateAll()
	{
		PassiveEffect passive = PassiveManager.Instance.GetPassiveData();
		DataManager data = DataManager.Instance;

		float atk = (data._playerData._attack + data.PlayerAtkLv * data._upgradeData[(int)E.Upgrade.Attack]._data._increaseAmount
			+ _currentItem._itemDamage) * (1 + passive._totalDmgUp);
		float def = (data._playerData._defence + data.PlayerDefLv * data._upgradeData[(int)E.Upgrade.Defence]._data._increaseAmount)
			* (1 + passive._totalDefUp);
		float spd = (data._playerData._attackRate + data.PlayerSpeedLv * data._upgradeData[(int)E.Upgrade.AttackSpeed]._data._increaseAmount)
			* (1 + passive._speedUp);
		float crt = data._playerData._critRate + passive._critUp;

		_userAtkText.text = atk.ToString();
		_userDefText.text = def + " %";
		_userSpdText.text = spd + " /s";
		_userCriText.text = crt * 100 + " %";
	}
}
