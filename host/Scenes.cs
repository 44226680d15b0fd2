// What each scene holds, as Unity's scene files would: the root objects, their components, and only the settings
// the code cannot run without. The engine stand-in fills every other empty reference with a blank object.
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene(0, Boot);
		Engine.RegisterScene(1, Title);
		Engine.RegisterScene(2, Game);
		Engine.RegisterScene(3, Ending);
		Engine.RegisterScene(4, Loading);
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	/// A popup (inactive) whose texts are its children, so they show and hide with it.
	static T Popup<T>(string name, Transform parent) where T : Component
	{
		return ChildTexts(Add<T>(name, parent, false));
	}

	/// Gives each Text field of the component a Text of its own under it.
	static T ChildTexts<T>(T component) where T : Component
	{
		foreach (System.Reflection.FieldInfo f in typeof(T).GetFields())
			if (f.FieldType == typeof(Text)) f.SetValue(component, Add<Text>(f.Name, component.transform));
		return component;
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
		// each row holds its texts, so a hidden (taken) row hides them
		foreach (List<AchivemantItemInfo> rows in new[] { achieve._achieveList, achieve._dailyList })
		foreach (AchivemantItemInfo item in rows)
		{
			item._nameText = Add<Text>("Name", item.transform);
			item._descText = Add<Text>("Desc", item.transform);
			item._currentProgress = Add<Text>("Progress", item.transform);
			item._rewardText = Add<Text>("Reward", item.transform);
		}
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
		WWWManager www = Add<WWWManager>("WWWManager");
		// DATA_SERVER (http://127.0.0.1:PORT) serves the data files: the boot then fetches them from there
		string server = System.Environment.GetEnvironmentVariable("DATA_SERVER");
		if (!string.IsNullOrEmpty(server)) { data._buildLocal = false; www._server = server; }
		Add<LCNotification>("LCNotification");
		Add<CloudSaveManager>("CloudSaveManager");

		PopupManager popups = Add<PopupManager>("PopupManager");
		Transform p = popups.transform;
		popups._buffPopUp = Popup<PopupBuff>("PopupBuff", p);
		popups._goldPopUp = Popup<PopupGold>("PopupGold", p);
		popups._errorPopUp = Popup<PopupError>("PopupError", p);
		popups._exitPopUp = Popup<PopUpExit>("PopUpExit", p);
		popups._reviewPopUp = Popup<PopupReview>("PopupReview", p);
		popups._canSkipPopUp = Popup<PopupCanSkip>("PopupCanSkip", p);
		popups._angelShopPopUp = Popup<PopupStarterPackOne>("PopupStarterPackOne", p);
		popups._angelShopConfirmPopup = Popup<PopUpAngelConfirm>("PopUpAngelConfirm", p);
		popups._exitAngelShopPopUp = Popup<PopUpExit>("PopUpExitAngelShop", p);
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
		// the panel holds its texts, so they show only while it is open (its Awake closes it)
		title._optionController_aos = ChildTexts(Add<OptionController>("Option"));
		title._optionController_ios = title._optionController_aos;
		title._achievemantController = Achievements();
		title._achievemantControllerObject = title._achievemantController.gameObject;
		title._miniMap = MiniMap();
		title._creditCanvas = Add<CreditManager>("Credit", null, false);
	}

	/// The stage-skip map (scenes 1 and 2): a grade button with its label for every 25 kills up to the data's jump max
	/// (100); the code names them by their kills ("0", "25", ...). The not-enough-gold text sits under its alarm, which no
	/// code plays.
	static SkipMinimapController MiniMap()
	{
		SkipMinimapController map = Add<SkipMinimapController>("MiniMap", null, false);
		map._skipGradeButtons = new Button[5];
		for (int i = 0; i < 5; i++)
		{
			map._skipGradeButtons[i] = Add<Button>("Grade" + i, map.transform);
			map._skipGradeButtons[i].gameObject.AddComponent<Image>();
			map._skipGradeButtons[i].gameObject.AddComponent<EventTrigger>();
			Add<Text>("GradeText", map._skipGradeButtons[i].transform);
		}
		map._needsCoinAlarmAnim = Add<Animator>("NeedsCoinAlarm", map.transform, false);
		map._needsCoinAlarmText = Add<Text>("NeedsCoinAlarmText", map._needsCoinAlarmAnim.transform);
		return map;
	}

	/// Scene 2, game. Prefabs (shots, drains) are objects of the scene too; the clip events are called by the driver.
	static void Game()
	{
		GameManager game = Add<GameManager>("GameManager");
		game._camera = Add<Camera>("Main Camera");
		game._camera.gameObject.AddComponent<CameraShake>();
		game._soulDrainObjs = Items<ObjectDrain>("SoulDrain", 30, null, false).ConvertAll(x => x.gameObject).ToArray();
		game._coinDrainObjs = Items<CoinDrain>("CoinDrain", 5, null, false).ConvertAll(x => x.gameObject).ToArray();
		foreach (GameObject coin in game._coinDrainObjs) coin.AddComponent<Rigidbody2D>();

		UnitPlayer player = Add<UnitPlayer>("Player");
		game._playerObject = player.gameObject;
		player._playerJson = Data("PlayerData");
		player._animator = Add<Animator>("PlayerModel", player.transform);
		player._animator.gameObject.AddComponent<PlayerAnimationEvent>();
		JSONNode states = Rows("PlayerData", "PlayerStateData");
		List<AnimationClip> clips = new List<AnimationClip>();
		for (int i = 0; i < states.Count; i++)
			clips.Add(new AnimationClip { name = "Player_" + states[i]["name"], length = Mathf.Max(states[i]["stateOverTime"].AsFloat, 0.5f) });
		player._animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips.ToArray() };
		Animator shield = Add<Animator>("AdShield", player.transform, false);
		shield.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Shield_Play", length = 1f } } };
		player._adShieldObject = shield.gameObject;

		game._mobSkillFireball = Shot("Fireball", player.gameObject);
		game._mobSkillMeteo = Shot("Meteo", player.gameObject);
		game._mobSkillWindKnife = Shot("WindKnife", player.gameObject);
		game._mobSkillDeadScythe = new[] { Shot("DeadScythe0", player.gameObject), Shot("DeadScythe1", player.gameObject), Shot("DeadScythe2", player.gameObject) };
		game._mobSkillDarkball = Shot("Darkball", player.gameObject);
		game._mobSkillDarkballBezier = Add<DarkballBezier>("DarkballBezier").gameObject;
		game._mobSkillDarkballBezier.GetComponent<DarkballBezier>()._endObject = player.gameObject;
		game._mobSkillEnergyBeam = Shot("EnergyBeam", player.gameObject);
		game._mobSkillBigEnergyBeam = Shot("BigEnergyBeam", player.gameObject);
		game._mobSkillBat = Shot("Bat", player.gameObject);

		EnemyManager enemies = Add<EnemyManager>("EnemyManager");
		enemies._enemyDead = new List<CBaseEmemy> { Enemy(0), Enemy(1), Enemy(2) };
		enemies._enemyLive = new List<CBaseEmemy>();
		enemies._enemyWalkOut = new List<CBaseEmemy>();
		enemies._bossEnemy = Boss(game);

		UIManager ui = Add<UIManager>("UIManager");
		ui._tutorialArrow = new GameObject[8];    // the tutorial's arrows, each shown at its step
		for (int i = 0; i < 8; i++) ui._tutorialArrow[i] = Hidden("TutorialArrow" + i, ui.transform);
		// the tutorial's texts sit under what shows and hides them: the dialogue under its box, the guard and just-guard
		// counts under arrow 4, the super-guard explanation under arrow 7, the end text under arrow 6
		ui._tutorialDialogueObject = Hidden("TutorialDialogue", ui.transform);
		ui._tutorialDialogue = Add<Text>("TutorialDialogueText", ui._tutorialDialogueObject.transform);
		ui._tutorialText = new Text[4];
		for (int i = 0; i < 4; i++) ui._tutorialText[i] = Add<Text>("TutorialText" + i, ui._tutorialArrow[i < 2 ? 4 : 7].transform);
		ui._tutorialEndText = Add<Text>("TutorialEndText", ui._tutorialArrow[6].transform);
		ui._displayStageNameSub = Add<Text>("StageNameSub", ui.transform);
		ui._displayStageNameSub.color = Color.clear;   // faded in only for the last wave's name
		Shop();
		Achievements();
		MiniMap();
		// the result screen, hidden until the game ends, holds its texts, the kill count, the ads monster's reward, the ad
		// cool time and the new-best mark; the coin animator carries the clip event that doubles the coins
		GameResultManager result = Popup<GameResultManager>("GameResult", null);
		Transform r = result.transform;
		result._scoreText = Add<ScoreResultManager>("ScoreResult", r);
		result._scoreText._killCountText = Add<Text>("KillCount", result._scoreText.transform);
		result._adsMonsterScript = Add<AdsMonster>("AdsMonster", r);
		result._adsMonsterScript._adsReward = Hidden("AdsRewardBubble", result._adsMonsterScript.transform);
		result._adsMonsterScript._adsRewardText = Add<Text>("AdsReward", result._adsMonsterScript._adsReward.transform);
		result._coolTime = Add<AdsCoolTime>("AdsCoolTime", r, false);
		result._coolTime._timeText = Add<Text>("CoolTime", result._coolTime.transform);
		result._coinState = Add<Animator>("CoinState", r, false);
		result._coinState.gameObject.AddComponent<CoinDoubler>()._resultManager = result;
		result._bestMarkAnim = Hidden("BestMarkAnim", r);
		Add<GamePauseManager>("GamePause", null, false);
		Add<TextBoxManager>("TextBox", null, false);
		Add<DisplayDamageManager>("DisplayDamage");
		Add<DamagedScreenEffect>("DamagedScreenEffect");
		Add<SkillGaugeController>("SkillGauge");
		Add<BackgroundChanger>("Background");
		DarkGauge dark = Add<DarkGauge>("DarkGauge");
		dark._darkGauge = Add<Image>("DarkGaugeImage", dark.transform);
		dark._darkGauge.sprite = new Sprite();
	}

	/// Scene 3, ending: EndingManager with the four lines of the ending talk (shown by its EventEndingEnd) and the
	/// infinity-mode button, both hidden until the talk.
	static void Ending()
	{
		EndingManager ending = Add<EndingManager>("EndingManager");
		ending._endingText = Items<Text>("EndingText", 4, ending.transform, false).ToArray();
		ending._goInfinityButton = new GameObject("GoInfinityButton");
		ending._goInfinityButton.SetActive(false);
	}

	/// Scene 4, loading: LoadingManager, which loads the ending.
	static void Loading()
	{
		Add<LoadingManager>("LoadingManager");
	}

	/// The boss: one model for each kind (Boss1-4, the last boss) with its animator, its clip events and a head the camera
	/// zooms at; the pendants and the stone Elise (inactive until she appears), whose clips call the boss's events too.
	static EnemyBoss Boss(GameManager game)
	{
		EnemyBoss boss = Add<EnemyBoss>("EnemyBoss");
		boss._bosses = new GameObject[5];
		boss._bossHeads = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			Animator model = Add<Animator>("Boss" + (i + 1), boss.transform, false);
			model.gameObject.AddComponent<EnemyBossAnimationEvent>()._bossEnemy = boss;
			boss._bosses[i] = model.gameObject;
			boss._bossHeads[i] = new GameObject("Head");
			boss._bossHeads[i].transform.SetParent(model.transform, false);
			boss._bossHeads[i].transform.localPosition = new Vector3(0f, 2f, 0f);
		}
		game._pendantsAnim = Add<Animator>("Pendants");
		game._pendantsAnim.gameObject.AddComponent<EnemyBossAnimationEvent>()._bossEnemy = boss;
		game._stoneElise = Add<Animator>("StoneElise", null, false);
		game._stoneElise.gameObject.AddComponent<EnemyBossAnimationEvent>()._bossEnemy = boss;
		return boss;
	}

	/// An empty object that starts hidden.
	static GameObject Hidden(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(false);
		return go;
	}

	/// A shot prefab that flies at the player.
	static GameObject Shot(string name, GameObject target)
	{
		FireballAttack shot = Add<FireballAttack>(name);
		shot._endObject = target;
		return shot.gameObject;
	}

	/// A pooled enemy: one model for each kind (GUARDIAN, SWIFTER, WITCH, TANKER, GOLD, other) with its animator, its clip
	/// events and a body and weapon the hits aim at, and one hp bar for each; it waits off the field. It stands under a
	/// still object "Enemy<n>" at the origin, the start's handle on it, as the game renames the enemy after its kind.
	static CBaseEmemy Enemy(int n)
	{
		CBaseEmemy enemy = Add<CBaseEmemy>("Pooled", new GameObject("Enemy" + n).transform);
		enemy.transform.localPosition = new Vector3(10f, -2f, 0f);
		enemy._monsters = new GameObject[6];
		enemy._hpbars = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			Animator model = Add<Animator>("Model" + i, enemy.transform, false);
			model.gameObject.AddComponent<EnemyAnimationEvent>()._baseEnemy = enemy;
			Add<SkinnedMeshRenderer>(i == 2 ? "monster" : "Monster", model.transform);
			Add<MeshRenderer>("Weapon", model.transform);
			enemy._monsters[i] = model.gameObject;
			enemy._hpbars[i] = Add<EnemyHP>("HpBar" + i, enemy.transform, false).gameObject;
		}
		return enemy;
	}
}
