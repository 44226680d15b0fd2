// What each scene holds, as Unity's scene files would: the root objects, their components, and only the settings
// the code cannot run without. The engine stand-in fills every other empty reference with a blank object.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene(0, Boot);
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	static TextAsset Data(string name) { return Resources.Load<TextAsset>(name); }

	/// Scene 0, boot: DataManager with the game's data files, and the persistent managers.
	static void Boot()
	{
		DataManager data = Add<DataManager>("DataManager");
		data._buildLocal = true;
		data._playerDataAsset = Data("PlayerData");
		data._enemyDataAsset = Data("EnemyData");
		data._stageDataAsset = Data("StageLevelData");
		data._enemyseqDataAsset = Data("EnemySequenceData");
		data._upgradeDataAsset = Data("UpgradeData");
		data._weaponDataAsset = Data("SPWeaponData");
		data._passiveSkillDataAsset = Data("PassiveSkillData");
		data._talkDataAsset = Data("TalkData");
		data._achieveDataAsset = Data("AchieveData");
		data._gameSettingDataAsset = Data("GameSettings");
		data._costumeDataAsset = Data("CostumeData");
		data._dailyAchieveDataAsset = Data("DailyAchieveData");
		data.ShowProgress = Add<Text>("ShowProgress");

		Add<PassiveManager>("PassiveManager");
		Add<AchievemantManager>("AchievemantManager");
		Add<SoundManager>("SoundManager");
		Add<AdsTimer>("AdsTimer");
		Add<WWWManager>("WWWManager");
		Add<LCNotification>("LCNotification");

		PopupManager popups = Add<PopupManager>("PopupManager");
		Transform p = popups.transform;
		popups._buffPopUp = Add<PopupBuff>("PopupBuff", p, false);
		popups._goldPopUp = Add<PopupGold>("PopupGold", p, false);
		popups._errorPopUp = Add<PopupError>("PopupError", p, false);
		popups._exitPopUp = Add<PopUpExit>("PopUpExit", p, false);
		popups._reviewPopUp = Add<PopupReview>("PopupReview", p, false);
		popups._canSkipPopUp = Add<PopupCanSkip>("PopupCanSkip", p, false);
		popups._angelShopPopUp = Add<PopupStarterPackOne>("PopupStarterPackOne", p, false);
		popups._angelShopConfirmPopup = Add<PopUpAngelConfirm>("PopUpAngelConfirm", p, false);
		popups._exitAngelShopPopUp = Add<PopUpExit>("PopUpExitAngelShop", p, false);
		popups._toastPopUp = new GameObject("Toast");
		popups._toastPopUp.transform.SetParent(p, false);
		popups._toastPopUp.SetActive(false);
		popups._toastText = Add<Text>("ToastText", popups._toastPopUp.transform);
	}
}
