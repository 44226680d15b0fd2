// What each scene holds, as Unity's scene files would: the root objects, their components, and only the settings
// the code cannot run without. The engine stand-in fills every other empty reference with a blank object.
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene(0, Boot);
		Engine.RegisterScene(1, Title);
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	static TextAsset Data(string name) { return Resources.Load<TextAsset>(name); }

	/// The rows of a data file's list: the shop's scroll content holds one item for each.
	static JSONNode Rows(string file, string list) { return JSON.Parse(Data(file).text)[list]; }

	/// Sprites named as the data names them (the art is blank).
	static List<Sprite> Sprites(string file, string list, string key)
	{
		List<Sprite> sprites = new List<Sprite>();
		JSONNode rows = Rows(file, list);
		for (int i = 0; i < rows.Count; i++)
			if (!sprites.Exists(x => x.name == rows[i][key])) sprites.Add(new Sprite { name = rows[i][key] });
		return sprites;
	}

	static List<T> Items<T>(string name, int count, Transform parent, bool active = true) where T : Component
	{
		List<T> items = new List<T>();
		for (int i = 0; i < count; i++) items.Add(Add<T>(name + i, parent, active));
		return items;
	}

	static List<T> Blank<T>(int count) where T : Object, new()
	{
		List<T> list = new List<T>();
		for (int i = 0; i < count; i++) list.Add(new T());
		return list;
	}

	static List<Image> Images(int count) { return Items<Image>("Image", count, null); }

	/// The shop (scenes 1 and 2): one weapon and costume item per data row, three stat rows, its popups.
	static ShopController Shop()
	{
		ShopController shop = Add<ShopController>("Shop", null, false);
		Transform t = shop.transform;
		shop._weaponList = Items<WeaponItem>("WeaponItem", Rows("SPWeaponData", "SPWeaponData").Count, t);
		shop._costumeList = Items<CostumeItem>("CostumeItem", Rows("CostumeData", "CostumeData").Count, t);
		foreach (WeaponItem item in shop._weaponList) item._skillSprite = Images(3);
		foreach (CostumeItem item in shop._costumeList) item._skillSprite = Images(3);
		shop._statsList = Items<UpgradeStatsInfo>("UpgradeStatsInfo", 3, t);
		E.STATSTYPE[] types = { E.STATSTYPE.ATK, E.STATSTYPE.SPD, E.STATSTYPE.DEF };
		for (int i = 0; i < 3; i++)
		{
			shop._statsList[i]._type = types[i];
			shop._statsList[i]._stats = Items<UpgradeStatsItem>("UpgradeStatsItem", 15, shop._statsList[i].transform);
		}
		shop._gunPassive = Images(3);
		shop._costumePassive = Images(3);
		WeaponItemInfo info = Add<WeaponItemInfo>("WeaponItemInfo", t, false);
		info._skillName = Items<Text>("SkillName", 3, info.transform);
		info._skillIcon = Items<Image>("SkillIcon", 3, info.transform);
		info._skillDesc = Items<Text>("SkillDesc", 3, info.transform);
		info._skillObj = new List<GameObject>();
		for (int i = 0; i < 3; i++) info._skillObj.Add(info._skillName[i].gameObject);
		Add<SkillInfo>("SkillInfo", t, false);
		shop._remindPopUp = Add<RemindBuyPopUp>("RemindBuyPopUp", t, false);
		shop._showBuyInfo = Add<BuyWeaponInfo>("BuyWeaponInfo", t, false);
		return shop;
	}

	static AchievemantController Achievements()
	{
		AchievemantController achieve = Add<AchievemantController>("Achievement", null, false);
		achieve._achieveList = Items<AchivemantItemInfo>("AchieveItem", CsvRows("AchieveData"), achieve.transform);
		achieve._dailyList = Items<AchivemantItemInfo>("DailyItem", CsvRows("DailyAchieveData"), achieve.transform);
		return achieve;
	}

	static int CsvRows(string file) { return Data(file).text.Trim().Split('\n').Length - 1; }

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

		PassiveManager passive = Add<PassiveManager>("PassiveManager");
		UpgradeItemSprite sprites = Add<UpgradeItemSprite>("UpgradeItemSprite", passive.transform);
		sprites._itemOnSprite = Sprites("SPWeaponData", "SPWeaponData", "shopImg");
		passive._sprite = sprites;
		typeof(UpgradeItemSprite).GetField("_skillIcon", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.SetValue(sprites, Sprites("PassiveSkillData", "PassiveSkillData", "Index"));
		sprites._skillOn = Blank<Sprite>(9);
		sprites._skillOff = Blank<Sprite>(9);
		Add<AchievemantManager>("AchievemantManager");
		Add<SoundManager>("SoundManager");
		Add<AdsTimer>("AdsTimer");
		Add<WWWManager>("WWWManager");
		Add<LCNotification>("LCNotification");
		Add<CloudSaveManager>("CloudSaveManager");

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

	/// Scene 1, title.
	static void Title()
	{
		TitleManager title = Add<TitleManager>("TitleManager");
		title._shopController = Shop();
		title._optionController_aos = Add<OptionController>("Option");
		title._optionController_ios = title._optionController_aos;
		title._achievemantController = Achievements();
		title._achievemantControllerObject = title._achievemantController.gameObject;
		title._miniMap = Add<SkipMinimapController>("MiniMap", null, false);
		title._creditCanvas = Add<CreditManager>("Credit", null, false);
	}
}
