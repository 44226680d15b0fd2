/*
 * Drives the title's shop through a Session and checks coins, levels, owned items, equipment and
 * shown texts after each action. Expected prices come from the same UpgradeData asset that the
 * game loads. Purchases that need confirming go through BuyWithConfirm, which presses the item's
 * buy button and then the popup's OK. Several tests end with Restart to show that the change was
 * saved. The in-app tests set static IAPManager, inventory and PopupMessage state, and their
 * finally blocks put it back so that later tests start from the store answering USER_CANCELED.
 */
using System;
using MacaronSDK;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// The shop from the title: stat levels, gold weapons, coin costumes, in-app items and packages, restore.
public class ShopTests
{
	static DataManager Data { get { return DataManager.Instance; } }

	/// <summary>
	/// Reads the asset's UpgradePrice table by stat, then by current level; the tests use stat 0
	/// for the attack row, 1 for speed and 2 for defence. Price(0, 1) is what the second attack
	/// purchase charges, when the level goes from 1 to 2.
	/// </summary>
	static int Price(int stat, int level)
	{
		return JSON.Parse(Resources.Load<TextAsset>("UpgradeData").text)["UpgradePrice"][stat][level].AsInt;
	}

	/// <summary>
	/// Picks the shop row whose _type matches, rather than relying on the order of the rows.
	/// </summary>
	static UpgradeStatsInfo Row(Session s, E.STATSTYPE type) { return s.Find<ShopController>()._statsList.Find(x => x._type == type); }

	static void NoErrors() { Assert.Empty(Engine.Exceptions); }

	/// Buys with the confirm popup, as a person presses the item's buy button and then the popup's OK.
	static void BuyWithConfirm(Session s, Action buy)
	{
		// One frame runs after the press so the confirm popup can be shown before the assert
		// checks it.
		buy();
		s.Frames(1);
		Assert.True(s.Find<RemindBuyPopUp>().gameObject.activeInHierarchy);
		s.Do("RemindBuyPopUp.OnBuy");
	}

	[Fact]
	public void BuyingAttackTwiceSpendsTheDataPricesAndTheLevelSurvivesARestart()
	{
		using (Session s = new Session())
		{
			Data._coin = 5000;
			s.Do("TitleManager.OnShopOpen");
			// The unnamed OnBuy reaches the first row, which the checks below show is attack.
			s.Do("UpgradeStatsInfo.OnBuy");
			s.Do("wait 60");
			s.Do("UpgradeStatsInfo.OnBuy");
			s.Do("wait 60");
			// Each purchase charges the price for the level it starts from, so two purchases cost
			// Price(0, 0) plus Price(0, 1).
			int left = 5000 - Price(0, 0) - Price(0, 1);
			Assert.Equal(left, Data._coin);
			Assert.Equal(2, Data.PlayerAtkLv);
			UpgradeStatsInfo atk = Row(s, E.STATSTYPE.ATK);
			// Every level mark below the current level has _lock set; with level 2, marks 0 and 1
			// are set and mark 2 is not.
			Assert.True(atk._stats[0]._lock && atk._stats[1]._lock && !atk._stats[2]._lock);
			Assert.Equal(Price(0, 2).ToString(), atk._showPriceText.text);
			Assert.Equal("19", s.Find<ShopController>()._userAtkText.text);
			NoErrors();

			// Restarts on the same storage, so the level and coins must come from the save and not
			// from memory.
			s.Restart();
			Assert.Equal(2, Data.PlayerAtkLv);
			Assert.Equal(left, Data._coin);
		}
	}

	/// A person names the row: the SPD and DEF rows each raise their own stat.
	[Fact]
	public void EachStatRowRaisesItsOwnStat()
	{
		using (Session s = new Session())
		{
			Data._coin = 5000;
			s.Do("TitleManager.OnShopOpen");
			// The path before the slash names the row object, which sends the press to the speed
			// row and then to the defence row.
			s.Do("UpgradeStatsInfo1/UpgradeStatsInfo.OnBuy");
			Assert.Equal(new[] { 0, 1, 0 }, new[] { Data.PlayerAtkLv, Data.PlayerSpeedLv, Data.PlayerDefLv });
			s.Do("UpgradeStatsInfo2/UpgradeStatsInfo.OnBuy");
			Assert.Equal(new[] { 0, 1, 1 }, new[] { Data.PlayerAtkLv, Data.PlayerSpeedLv, Data.PlayerDefLv });
			Assert.Equal(5000 - Price(1, 0) - Price(2, 0), Data._coin);
			NoErrors();
		}
	}

	[Fact]
	public void TheCheapestGoldWeaponIsBoughtAfterTheConfirmPopupAndEquipped()
	{
		using (Session s = new Session())
		{
			Data._coin = 600;
			s.Do("TitleManager.OnGunShopOpen");
			ShopController shop = s.Find<ShopController>();
			WeaponItem pistol = shop._weaponList[1];
			// The pistol is weapon 1; going from 600 coins down to 100 means it cost 500.
			BuyWithConfirm(s, pistol.OnWeaponBuy);
			Assert.Equal(100, Data._coin);
			// GetItemData reads true for a weapon not owned, so false here means the pistol is now
			// owned.
			Assert.False(Data.GetItemData(1));
			Assert.Equal(1, Data.PlayerEquipID);
			Assert.Same(pistol, shop._currentWeapon);
			Assert.True(shop._showBuyInfo.gameObject.activeInHierarchy);
			Assert.Equal("Silver Pistol", shop._showBuyInfo._weaponName.text);
			Assert.Equal("Silver Pistol", shop._gunName.text);
			// (base 10 + weapon 10) x (1 + its 20% damage passive)
			Assert.Equal("24", shop._userAtkText.text);
			NoErrors();

			s.Restart();
			Assert.False(Data.GetItemData(1));
			Assert.Equal(1, Data.PlayerEquipID);
		}
	}

	[Fact]
	public void ACoinCostumeIsBoughtWithCoinsAndEquipped()
	{
		using (Session s = new Session())
		{
			// The costume is paid in _aCoin, not _coin; 300 falling to 0 means its price is the
			// whole 300.
			Data._aCoin = 300;
			s.Do("TitleManager.OnCostumeShopOpen");
			ShopController shop = s.Find<ShopController>();
			CostumeItem knight = shop._costumeList[1];
			BuyWithConfirm(s, knight.OnWeaponBuy);
			Assert.Equal(0, Data._aCoin);
			Assert.False(Data.GetCostumeData(1));
			Assert.Equal(1, Data.PlayerCostumeID);
			Assert.Same(knight, shop._currentCostume);
			// defence 10 x (1 + its 15% defence passive)
			Assert.Equal("11.5 %", shop._userDefText.text);
			NoErrors();

			s.Restart();
			Assert.Equal(1, Data.PlayerCostumeID);
		}
	}

	/// A data row whose costume shares the equipped weapon's passive: taking the costume off leaves the weapon's.
	[Fact]
	public void TakingOffACostumeThatSharesTheWeaponsPassiveKeepsTheWeapons()
	{
		using (Session s = new Session())
		{
			Data.PlayerEquipID = 1;
			Data.PlayerCostumeID = 1;
			// Boots without going on to the title, so the costume data can be changed after it
			// loads and before the title and shop read it.
			s.Restart(false);
			s.Until(() => Data._costumeData.Count > 0);
			// Gives costume 1 the damage passive that the equipped pistol already has.
			Data._costumeData[1]._passive.Add("PS_WEP_DMG");
			s.Until(() => Engine.LoadedScene == 1);
			// One frame runs the title's Start before the shop is opened.
			s.Frames(1);
			s.Do("TitleManager.OnCostumeShopOpen");
			s.Do("CostumeItem0/CostumeItem.OnItemSelectToEquip");
			// Tapping costume 0 takes costume 1 off; the attack of 24 is the pistol's value with
			// its own passive, so that passive still counts.
			Assert.Equal("24", s.Find<ShopController>()._userAtkText.text);
			NoErrors();
		}
	}

	/// A weapon row with one passive: the icon slots past it are hidden.
	[Fact]
	public void AWeaponWithOnePassiveHidesTheSlotsPastIt()
	{
		using (Session s = new Session())
		{
			// Edits the loaded weapon data before the gun shop builds its rows, so the pistol
			// shows only one passive.
			Data._weaponData[1]._passive.RemoveAt(1);
			s.Do("TitleManager.OnGunShopOpen");
			WeaponItem pistol = s.Find<ShopController>()._weaponList[1];
			Assert.True(pistol._skillSprite[0].gameObject.activeSelf);
			Assert.False(pistol._skillSprite[1].gameObject.activeSelf || pistol._skillSprite[2].gameObject.activeSelf);
			NoErrors();
		}
	}

	[Fact]
	public void InfoPopupsShowTheStatsSkillAndTheItemsPassives()
	{
		using (Session s = new Session())
		{
			s.Do("TitleManager.OnShopOpen");
			ShopController shop = s.Find<ShopController>();
			Row(s, E.STATSTYPE.ATK)._stats[4].OnShowInfo();
			SkillInfo skill = s.Find<SkillInfo>();
			Assert.True(skill.gameObject.activeInHierarchy);
			Assert.Equal(LocalTextData.GetLocalText("TEXT_PS_ATK_1_NAME", Data._languageKey), skill._skillName.text);

			shop._weaponList[1].OnWeaponShowInfo();
			WeaponItemInfo info = s.Find<WeaponItemInfo>();
			Assert.Equal("Silver Pistol", info._weaponName.text);
			// The pistol's info shows two passive slots and hides the third.
			Assert.True(info._skillObj[1].activeSelf && !info._skillObj[2].activeSelf);

			shop._costumeList[1].ShowInfo();
			// The same info panel is reused for the costume, and its only slot shows the name of
			// the PS_COS_DEF passive.
			Assert.Equal(LocalTextData.GetLocalText(Data.GetPassiveData("PS_COS_DEF")._name, Data._languageKey), info._skillName[0].text);
			Assert.True(info._skillObj[0].activeSelf && !info._skillObj[1].activeSelf && !info._skillObj[2].activeSelf);
			NoErrors();
		}
	}

	[Fact]
	public void ShortCoinsAreRefusedWithTheGamesMessage()
	{
		using (Session s = new Session())
		{
			Data._coin = 50;
			s.Do("TitleManager.OnShopOpen");
			s.Do("UpgradeStatsInfo.OnBuy");
			Assert.Equal("Not enough gold.", PopupManager.Instance._toastText.text);
			Assert.True(PopupManager.Instance._toastPopUp.activeSelf);
			Assert.Equal(0, Data.PlayerAtkLv);

			ShopController shop = s.Find<ShopController>();
			// Clears the toast so the next check proves the weapon's refusal wrote the message
			// again.
			PopupManager.Instance._toastText.text = "";
			shop._weaponList[1].OnWeaponBuy();
			Assert.Equal("Not enough gold.", PopupManager.Instance._toastText.text);
			shop._costumeList[1].OnWeaponBuy();
			// Costumes check _aCoin, so their refusal uses a different message from the gold
			// refusals.
			Assert.Equal("Not enough coins.", PopupManager.Instance._toastText.text);
			Assert.False(shop._remindPopUp.gameObject.activeSelf);
			Assert.Equal(50, Data._coin);
			// Both still read true, so neither item was bought.
			Assert.True(Data.GetItemData(1) && Data.GetCostumeData(1));
			NoErrors();
		}
	}

	[Fact]
	public void AStatStopsAtTheLevelCap()
	{
		using (Session s = new Session())
		{
			// Level 14 is one below the cap; a single purchase reaches 15, after which the button
			// stops responding and the max mark shows.
			Data.PlayerSpeedLv = 14;
			Data._coin = 10000;
			s.Do("TitleManager.OnShopOpen");
			UpgradeStatsInfo spd = Row(s, E.STATSTYPE.SPD);
			Assert.True(spd._buyButton.interactable);
			spd.OnBuy();
			s.Frames(60);
			Assert.Equal(15, Data.PlayerSpeedLv);
			Assert.Equal(10000 - Price(1, 14), Data._coin);
			Assert.False(spd._buyButton.interactable);
			Assert.True(spd._upgradeMax.activeSelf);
			NoErrors();
		}
	}

	[Fact]
	public void AStatsPassiveUnlocksAtTheDatasLevel()
	{
		using (Session s = new Session())
		{
			// The first defence passive in the upgrade data unlocks when a purchase is made from
			// its _unlockLevel.
			Passive first = Data._upgradeData[(int)E.STATSTYPE.DEF]._data._skillUnlock[0];
			Data.PlayerDefLv = first._unlockLevel;
			Data._coin = 10000;
			s.Do("TitleManager.OnShopOpen");
			UpgradeStatsInfo def = Row(s, E.STATSTYPE.DEF);
			Assert.False(def._stats[first._unlockLevel]._lock);
			// Nothing has been added to the defence bonus before the purchase, and afterwards it
			// equals that passive's _amount.
			Assert.Equal(0f, PassiveManager.Instance.GetPassiveData()._totalDefUp);

			def.OnBuy();
			s.Frames(60);
			Assert.True(def._stats[first._unlockLevel]._lock);
			Assert.Equal(Data.GetPassiveData(first._passive)._amount, PassiveManager.Instance.GetPassiveData()._totalDefUp);
			NoErrors();
		}
	}

	[Fact]
	public void InAppItemsAreGrantedOnlyWhenTheStoreSaysAlreadyPurchased()
	{
		using (Session s = new Session())
		{
			try
			{
				s.Do("TitleManager.OnGunShopOpen");
				ShopController shop = s.Find<ShopController>();
				WeaponItem six = shop._weaponList[3];
				BuyWithConfirm(s, six.OnWeaponBuy);
				// With the default USER_CANCELED answer the store is called, but the weapon stays
				// unowned and the IAP costume does not change what is equipped.
				Assert.Contains("Purchase(wep_uq_6)", IAPManager.Calls);
				Assert.True(Data.GetItemData(3));
				shop._costumeList.Find(c => c._data._type == E.COSTUMETYPE.IAP).CostumeBuy();
				Assert.Contains("Purchase(cos_iap)", IAPManager.Calls);
				Assert.Equal(0, Data.PlayerEquipID);

				// Only this answer makes a purchase grant the item and equip it.
				IAPManager.Response = IAPResponse.ALREADY_PURCHASED;
				BuyWithConfirm(s, six.OnWeaponBuy);
				Assert.False(Data.GetItemData(3));
				Assert.Equal(3, Data.PlayerEquipID);
				Assert.Same(six, shop._currentWeapon);
				NoErrors();
			}
			finally { IAPManager.Response = IAPResponse.USER_CANCELED; IAPManager.Calls.Clear(); }
		}
	}

	[Fact]
	public void TheAngelShopsPackagesGrantNothingUnpaidAndTheirItemsWhenAlreadyPurchased()
	{
		using (Session s = new Session())
		{
			try
			{
				IAPManager.Calls.Clear();
				// A play count of 3 makes closing the shop open the angel shop, as the next assert
				// checks.
				Data.SetUserAchieveProgress(E.ACHIEVEMANT.PLAYCOUNT, 3);
				Data._coin = 100;
				s.Do("TitleManager.OnShopOpen");
				s.Do("ShopController.CloseShop");
				Assert.True(PopupManager.Instance._angelShopPopUp.gameObject.activeInHierarchy);
				// The argument is the package index: 0 is the weapon package, 1 the wing package
				// and 2 the bless package, matching the product calls checked next.
				for (int i = 0; i < 3; i++) s.Do("PopupStarterPackOne.OnConfirm " + i);
				Assert.Equal(new[] { "Purchase(package_wep)", "Purchase(package_wing)", "Purchase(package_bless)" }, IAPManager.Calls);
				Assert.Equal(100, Data._coin);
				Assert.True(Data.GetItemData(6) && Data.GetCostumeData(3));
				Assert.False(Data.GetDoubleState());
				Assert.Equal(0, PlayerPrefs.GetInt("package_wep") + PlayerPrefs.GetInt("package_wing") + PlayerPrefs.GetInt("package_bless"));
				NoErrors();

				IAPManager.Response = IAPResponse.ALREADY_PURCHASED;
				for (int i = 0; i < 3; i++) s.Do("PopupStarterPackOne.OnConfirm " + i);
				// With ALREADY_PURCHASED the three packages add 3000, 5000 and 10000 coins to the
				// 100 already held, give weapon 6 and costume 3 and equip them, turn on the double
				// state and count each package once in PlayerPrefs.
				Assert.Equal(100 + 3000 + 5000 + 10000, Data._coin);
				Assert.False(Data.GetItemData(6) || Data.GetCostumeData(3));
				Assert.Equal(6, Data.PlayerEquipID);
				Assert.Equal(3, Data.PlayerCostumeID);
				Assert.True(Data.GetDoubleState());
				Assert.Equal(3, PlayerPrefs.GetInt("package_wep") + PlayerPrefs.GetInt("package_wing") + PlayerPrefs.GetInt("package_bless"));
				Assert.Equal(LocalTextData.GetLocalText("TEXT_OPTION_RESTORE", Data._languageKey), PopupManager.Instance._angelShopConfirmPopup._title.text);
				NoErrors();
			}
			finally { IAPManager.Response = IAPResponse.USER_CANCELED; IAPManager.Calls.Clear(); }
		}
	}

	[Fact]
	public void RestoringAPurchasedPackageGrantsWhatRestoreItemGives()
	{
		using (Session s = new Session())
		{
			AndroidInventory inventory = SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory;
			try
			{
				// Puts a bought weapon package into the store inventory so that restoring finds
				// it.
				inventory.products.Add(new GoogleProductTemplate { SKU = "package_wep", title = "Weapon Package" });
				inventory.purchases.Add(new GooglePurchaseTemplate { SKU = "package_wep" });
				Data._coin = 100;
				s.Do("OptionController.OnRestorePurchase");
				// Restoring grants the package's 3000 coins on top of the 100, along with weapon 6
				// and the package counter, and the last message shown names the product's title.
				Assert.Equal(3100, Data._coin);
				Assert.False(Data.GetItemData(6));
				Assert.Equal(1, PlayerPrefs.GetInt("package_wep"));
				Assert.Contains("Weapon Package", PopupMessage.Calls[PopupMessage.Calls.Count - 1]);
				NoErrors();
			}
			finally { inventory.products.Clear(); inventory.purchases.Clear(); PopupMessage.Calls.Clear(); }
		}
	}
}
