/*
 * Drives the shop popup: it shows the weapon, costume and stat-upgrade lists, tracks the equipped
 * weapon and costume, and recomputes the displayed attack, defence, speed and critical totals.
 * OnEnable registers the popup, loads localized labels, then fills weapons and costumes before
 * CalculateAll, which reads the equipped weapon's damage. Assigning _currentWeapon,
 * _currentCostume or _upgrade runs refresh code before the value is stored, so the panels follow
 * each selection. Closing the shop, or pressing back while it is open, reaches ShowAngelShop,
 * which may offer three one-time packages; the last methods swap which handler is subscribed to
 * the back key as the offer, its quit prompt and the purchase confirmation open and close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
public class ShopController : MonoBehaviour {
	public List<WeaponItem> _weaponList;
	public List<UpgradeStatsInfo> _statsList;
	public List<CostumeItem> _costumeList;

	public Transform weaponPosition;
	public BuyWeaponInfo _showBuyInfo;

	public Image _needCoinSprite;
	public Animator _playerAni;

	public WeaponItem currentWeapon;
	public CostumeItem currentCostume;

	public UpgradeItemSprite _sprite;

	/// <summary>
	/// The setter refreshes the name, damage text, icon, gun materials and passive icons from
	/// value._data, hides the item's unlock info, and only then stores the item; a null value
	/// throws before anything is stored.
	/// </summary>
	public WeaponItem _currentWeapon {
		get {
			return currentWeapon;
		}
		set {
			SetCurrentWeapon (value._data);
			value._unlockInfo.SetActive(false);
			currentWeapon = value;
		}
	}

	/// <summary>
	/// The setter refreshes the costume toggle and passive icons from value._data and hides its
	/// unlock info before storing the item.
	/// </summary>
	public CostumeItem _currentCostume {
		get {
			return currentCostume;
		}
		set {
			SetCurrentCostume (value._data);
			value._unlockInfo.SetActive(false);
			currentCostume = value;
		}
	}


	E.SHOP upgrade;
	/// <summary>
	/// Setting a tab switches the visible panel through OpenShop first, then records which tab is
	/// open.
	/// </summary>
	public E.SHOP _upgrade {
		get {
			return upgrade;
		}
		set {
			OpenShop (value);
			upgrade = value;
		}
	}
	public GameObject _verticalScrollRect;

	public GameObject _arrowRight;
	public GameObject _arrowLeft;

	public RemindBuyPopUp _remindPopUp;

	public Image _gunSprite;
	public List<Image> _gunPassive;
	public Text _gunName;
	public Text _gunDesc;

	public GameObject _costumeOnOff;
	public List<Image> _costumePassive;

	public ScrollRect _rect;
	public Image _statsShoptabSprite;
	public Image _gunShoptabSprite;
	public Image _costumeShoptabSprite;

	public GameObject _stats;
	public GameObject _gunShop;
	public GameObject _costume;

	public List<ParticleSystem> _upgradeParticle;
	public Text _upgradeStatsText;
	public Text _upgradeWeaponText;
	public Text _upgradeCostumeText;

	public Text _atkText;
	public Text _defText;
	public Text _spdText;
	public Text _criText;

	public Text _userAtkText;
	public Text _userDefText;
	public Text _userSpdText;
	public Text _userCriText;

	/// <summary>
	/// Last results of CalculateAll; _totalCrt is a fraction and is shown multiplied by 100.
	/// </summary>
	private float _totalAtk;
	private float _totalDef;
	private float _totalSpd;
	private float _totalCrt;

	private float _AtkB;
	private float _AtkC;
	private float _DefB;
	private float _DefC;
	private string ATK;
	private string DEF;
	private string SPD;
	private string CRI;
	/// <summary>
	/// Shared buffer for the stat labels; CalculateAll sets Length back to 0 after each label so
	/// text never piles up across labels or calls.
	/// </summary>
	StringBuilder _string = new StringBuilder();

	/// <summary>
	/// Registers the shop as an active popup and makes ShowAngelShop the back-key handler, so
	/// pressing back while the shop is open goes to the package offer.
	/// </summary>
	void OnEnable(){
		PopupManager.Instance._currentActivePopUp.Add (gameObject);
		PopupManager.Instance.ExistBackKeyDelegate += ShowAngelShop;
		// _sprite must be set before SetWeapon and SetCostume, because their current-item setters
		// index _sprite._skillOn for passive icons.
		_sprite = PassiveManager.Instance._sprite;
		_upgradeStatsText.text = LocalTextData.GetLocalText( "TEXT_UPGRADE", DataManager.Instance._languageKey );
		_upgradeWeaponText.text = LocalTextData.GetLocalText( "TEXT_WEAPON", DataManager.Instance._languageKey );
		_upgradeCostumeText.text = LocalTextData.GetLocalText( "TEXT_COSTUME", DataManager.Instance._languageKey );
		ATK = LocalTextData.GetLocalText( "TEXT_STAT_ATK", DataManager.Instance._languageKey );
		DEF = LocalTextData.GetLocalText( "TEXT_STAT_DEF", DataManager.Instance._languageKey );
		SPD = LocalTextData.GetLocalText( "TEXT_STAT_SPD", DataManager.Instance._languageKey );
		CRI = LocalTextData.GetLocalText( "TEXT_STAT_CRT", DataManager.Instance._languageKey );
		_atkText.text = ATK;
		_defText.text = DEF;
		_spdText.text = SPD;
		_criText.text = CRI;
		// Order matters: SetWeapon assigns _currentWeapon, whose damage CalculateAll adds to
		// attack.
		SetWeapon ();
		SetCostume ();
		CalculateAll ();
	}

	/// <summary>
	/// Refreshes each weapon's lock state from stored item data and every upgrade price; list
	/// position i is taken as the data index, so the list order must match the data.
	/// </summary>
	public void SetWeaponDeem(){
		for (int i = 0; i < _weaponList.Count; i++) {
			_weaponList [i].SetLock (DataManager.Instance.GetItemData (i));
		}
		for (int i = 0; i < _statsList.Count; i++) {
			_statsList [i].SetPrice ();
		}
	}

	public void SetCostume(){
		// Each costume is set up from the data at its own index; only the one matching
		// PlayerCostumeID is marked selected and made current. If no index matches,
		// _currentCostume keeps its previous value.
		int equipID = DataManager.Instance.PlayerCostumeID;

		for (int i = 0; i < _costumeList.Count; i++) {
			if (i != equipID) {
				_costumeList [i].SetItem (this, DataManager.Instance._costumeData [i], DataManager.Instance.GetCostumeData (i), i);
				_costumeList [i]._selectedSprite.gameObject.SetActive (false);
			} else {
				_costumeList [i].SetItem (this, DataManager.Instance._costumeData [i], DataManager.Instance.GetCostumeData (i), i);
				_costumeList [i]._selectedSprite.gameObject.SetActive (true);
				_currentCostume = _costumeList [i];
			}
		}
	}

	public void SetWeapon(){
		// Same pass for weapons; if PlayerEquipID matches no index, _currentWeapon keeps its
		// previous value, which CalculateAll then uses.
		int equipID = DataManager.Instance.PlayerEquipID;

		for (int i = 0; i < _weaponList.Count; i++) {
			if (i != equipID) {
				_weaponList [i].SetItem (this, DataManager.Instance._weaponData [i], DataManager.Instance.GetItemData (i), i);
				_weaponList [i]._selectedSprite.gameObject.SetActive (false);
			} else {
				
				// The equipped weapon gets false instead of its stored GetItemData value, and its
				// unlock info is hidden.
				_weaponList [i].SetItem (this, DataManager.Instance._weaponData [i], false, i);
				_weaponList [i]._selectedSprite.gameObject.SetActive (true);
				// Scrolls the weapon strip so the equipped one is in view, 200 units per slot:
				// index 3 gives x = -600, y unchanged.
				_verticalScrollRect.transform.localPosition = new Vector2 (-200 * i, _verticalScrollRect.transform.localPosition.y);
				_currentWeapon = _weaponList [i];
				_weaponList [i]._unlockInfo.gameObject.SetActive (false);
			}
		}
	}

	public void OnOpenStats(){
		SoundManager.Instance.PlaySFXSound( "SFX_bt_ok" );
		_upgrade = E.SHOP.STATS;
	}

	public void OnOpenGunShop(){
		SoundManager.Instance.PlaySFXSound( "SFX_bt_ok" );
		_upgrade = E.SHOP.GUN;
	}

	public void OnOpenCostumeShop(){
		SoundManager.Instance.PlaySFXSound( "SFX_bt_ok" );
		_upgrade = E.SHOP.COSTUME;
	}

	/// <summary>
	/// Shows one of the three panels and swaps tab sprites; the costume tab has its own on/off
	/// sprites.
	/// </summary>
	void OpenShop(E.SHOP whatShop){

		switch(whatShop){

        case E.SHOP.STATS:

            _gunShop.SetActive(false);
            _stats.SetActive(true);
            _costume.SetActive(false);

            // Only the stats tab hides the scroll arrows; on the other tabs they are left for
            // OnValueChanged to set.
            _arrowRight.SetActive(false);
            _arrowLeft.SetActive(false);

            _statsShoptabSprite.sprite = _sprite._tabOnSprite;
            _gunShoptabSprite.sprite = _sprite._tabOffSprite;
            _costumeShoptabSprite.sprite = _sprite._tabOffCostumeSprite;
                break;
		case E.SHOP.GUN:

			_gunShop.SetActive (true);
			_stats.SetActive(false);
			_costume.SetActive (false);

			_statsShoptabSprite.sprite = _sprite._tabOffSprite;
			_gunShoptabSprite.sprite = _sprite._tabOnSprite;
			_costumeShoptabSprite.sprite = _sprite._tabOffCostumeSprite;
			break;
		case E.SHOP.COSTUME:
			_gunShop.SetActive (false);
			_stats.SetActive(false);
			_costume.SetActive (true);

			_statsShoptabSprite.sprite = _sprite._tabOffSprite;
			_gunShoptabSprite.sprite = _sprite._tabOffSprite;
			_costumeShoptabSprite.sprite = _sprite._tabOnCostumeSprite;
			break;
		}
	}

	public void OnShowCurrentWeapon(){
		SoundManager.Instance.PlaySFXSound( "SFX_quest_paper" );
		_currentWeapon.OnWeaponShowInfo(weaponPosition);
	}

	/// <summary>
	/// Attack is (base + attack level × per-level increase + weapon damage) × (1 + damage bonus);
	/// e.g. base 10, level 3, increase 2, damage 5, bonus 0.2 gives (10 + 6 + 5) × 1.2 = 25.2.
	/// Defence and speed follow the same pattern without weapon damage.
	/// </summary>
	public void CalculateAll(){
		PassiveEffect passive = new PassiveEffect ();

		passive = PassiveManager.Instance.GetPassiveData ();

		 _totalAtk = (DataManager.Instance._playerData._attack + 
			 DataManager.Instance.PlayerAtkLv * DataManager.Instance._upgradeData [(int)E.Upgrade.Attack]._data._increaseAmount
			            + _currentWeapon._data._damage) * ( 1 + passive._totalDmgUp);

		 _totalDef = (DataManager.Instance._playerData._defence + 
			 DataManager.Instance.PlayerDefLv * DataManager.Instance._upgradeData [(int)E.Upgrade.Defence]._data._increaseAmount
			)  * (1 + passive._totalDefUp);

		 _totalSpd = (DataManager.Instance._playerData._attackRate + 
			 DataManager.Instance.PlayerSpeedLv * DataManager.Instance._upgradeData [(int)E.Upgrade.AttackSpeed]._data._increaseAmount
			 )  * (1 + passive._speedUp);

        // Critical rate is additive, not multiplied: 0.05 base plus 0.1 bonus is 0.15, shown as
        // "15 %".
        _totalCrt = DataManager.Instance._playerData._critRate + passive._critUp;

		_userAtkText.text = _totalAtk.ToString ();
		_string.AppendFormat ("{0} /s", _totalSpd);
		_userSpdText.text = _string.ToString ();
		_string.Length = 0;
		_string.AppendFormat ("{0} %", _totalDef);
		_userDefText.text = _string.ToString ();
		_string.Length = 0;
		_string.AppendFormat ("{0} %", _totalCrt * 100);
		_userCriText.text = _string.ToString ();
		_string.Length = 0;
	}

	/// <summary>
	/// Free costumes hide _costumeOnOff. Passive icon slots are filled in order for as many
	/// passives as the costume has; remaining slots are hidden, and each sprite comes from _skillOn
	/// at the passive's _index.
	/// </summary>
	public void SetCurrentCostume(CostumeData data){
       
		if (data._type == E.COSTUMETYPE.FREE) {
			_costumeOnOff.SetActive (false);
		} else {
			_costumeOnOff.SetActive (true);
		}
		if ( data._passive.Count == 0) {
			for (int i = 0; i < _gunPassive.Count; i++) {
				_costumePassive [i].gameObject.SetActive (false);
			}
		} 
		else {
			for (int i = 0; i < _gunPassive.Count; i++) {
				if (i >= data._passive.Count) {
					_costumePassive [i].gameObject.SetActive (false);
				} else {
					_costumePassive [i].gameObject.SetActive (true);
					_costumePassive [i].sprite = _sprite._skillOn [DataManager.Instance.GetPassiveData (data._passive [i])._index];
				}
			}
		}
	}

	/// <summary>
	/// Besides the shop labels, this writes the hit effect number and the gun icon texture into
	/// PassiveManager's shared state and materials, so choosing a weapon here also changes those
	/// values outside the shop.
	/// </summary>
	public void SetCurrentWeapon(WeaponData data){
		_gunName.text = LocalTextData.GetLocalText( data._name, DataManager.Instance._languageKey );
		_gunDesc.text = data._damage.ToString() + " DMG";
		_gunSprite.sprite = PassiveManager.Instance._sprite._userGunIcon [data._assetName];

		PassiveManager.Instance._weaponHitEffectNum = data._hitEffect;
		PassiveManager.Instance._gunMaterial.mainTexture = UtilFuncs.textureFromSprite( PassiveManager.Instance._sprite._userGunIcon [data._assetName] );
		PassiveManager.Instance._gunInGameMaterial.mainTexture = UtilFuncs.textureFromSprite (PassiveManager.Instance._sprite._userGunIcon [data._assetName]);


		// Passive icons are filled the same way as in SetCurrentCostume: one slot per passive,
		// extra slots hidden.
		if (data._passive.Count == 0) {
			for (int i = 0; i < _gunPassive.Count; i++) {
				_gunPassive [i].gameObject.SetActive (false);
			}
		} 
		else {
			for (int i = 0; i < _gunPassive.Count; i++) {
				if (i >= data._passive.Count) {
					_gunPassive [i].gameObject.SetActive (false);
				} else {
					_gunPassive [i].gameObject.SetActive (true);
					_gunPassive [i].sprite = _sprite._skillOn [DataManager.Instance.GetPassiveData (data._passive [i])._index];
				}
			}
		}
	}

	/// <summary>
	/// Receives the scroll position in the 0–1 range: at 0 only the right arrow shows, at 1 only
	/// the left, and in between (e.g. 0.5) both.
	/// </summary>
	public void OnValueChanged( Vector2 position ){
		if (position.x > 0) {
			_arrowLeft.SetActive( true );
		} else {
			_arrowLeft.SetActive( false );
		}
		if (position.x < 1) {
			_arrowRight.SetActive( true );
		} else {
			_arrowRight.SetActive( false );
		}
	}

	/// <summary>
	/// Unregisters the popup and calls ShowAngelShop, which drops itself as back-key handler and
	/// may open the package offer, before the shop panels and this object are hidden.
	/// </summary>
	public void CloseShop(){
		PopupManager.Instance._currentActivePopUp.Remove (gameObject);
		ShowAngelShop ();
		SoundManager.Instance.PlaySFXSound( "SFX_bt_cancel" );
		_gunShop.SetActive( false );
		_stats.SetActive( false );
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Shows the package offer at most once per subscription, since it unsubscribes itself first.
	/// </summary>
	public void ShowAngelShop(){
		PopupManager.Instance.ExistBackKeyDelegate -= ShowAngelShop;

		// Outside debug builds the offer only appears when GetStateToShownPopup allows it; debug
		// builds always pass this check.
		if (!Debug.isDebugBuild && !DataManager.Instance.GetStateToShownPopup ()) {
			return;
		}
		// All three packages already bought, so there is nothing left to offer.
		if (PlayerPrefs.GetInt ("package_wep", 0) == 1 && PlayerPrefs.GetInt ("package_wing", 0) == 1 && PlayerPrefs.GetInt ("package_bless", 0) == 1) {
			return;
		}
		PopupManager.Instance._existBackKeySkipActiveFalseState = true;
		SoundManager.Instance.PlaySFXSound ("SFX_holy");
		// While the offer is open, back opens the quit confirmation instead of closing the offer.
		PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
		// The offer reports a choice: 0 is the weapon package, 1 the wing costume, 2 the bless
		// package. The back handler is removed first so it cannot fire during a purchase.
		CallbackDelegate ok = delegate(object value) {
			SoundManager.Instance.PlaySFXSound ("SFX_bt_ok");
			PopupManager.Instance.ExistBackKeyDelegate -= ActiveExitAngelShop;
				if (Convert.ToInt64 (value) == 0L) {
					// Debug builds grant the package at once without a store purchase.
					if (Debug.isDebugBuild) {
						DataManager.Instance._coin += 3000;
						DataManager.Instance.SetItemData (DataManager.Instance._inAppWeaponData ["package_wep"].index, false);
						PlayerPrefs.SetInt ("package_wep", 1);
						DataManager.Instance.PlayerEquipID = DataManager.Instance._inAppWeaponData ["package_wep"].index;
						Purchased ("package_wep");
					} else {
						Debug.Log ("WEP");
						// Success and already-owned responses grant the same rewards and differ
						// only in the confirmation text.
						Action<MacaronSDK.IAPManager.PurchaseResult> bidningStartResult = result => {
							switch (result.result.response) {
							case 0: // Success

								DataManager.Instance._coin += 3000;
								DataManager.Instance.SetItemData (DataManager.Instance._inAppWeaponData ["package_wep"].index, false);
								PlayerPrefs.SetInt ("package_wep", 1);
								DataManager.Instance.PlayerEquipID = DataManager.Instance._inAppWeaponData ["package_wep"].index;
								PassiveManager.Instance.SetPassiveData ();
								Purchased ("package_wep");
								break;
							case 7: //Billing warning: item already owned...
								DataManager.Instance._coin += 3000;

								DataManager.Instance.SetItemData (DataManager.Instance._inAppWeaponData ["package_wep"].index, false);
								PlayerPrefs.SetInt ("package_wep", 1);
								DataManager.Instance.PlayerEquipID = DataManager.Instance._inAppWeaponData ["package_wep"].index;
								PassiveManager.Instance.SetPassiveData ();
								Restored ("package_wep");
								break;
							case -1005:	// User Cancled
								// A cancelled purchase re-subscribes the quit handler removed
								// above; other unlisted responses leave it removed.
								PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
								break;
							default:
								break;
							}
						};
						MacaronSDK.IAPManager.Purchase ("package_wep", bidningStartResult);
					}
				}
				// Bless package: 10000 coins plus the double state, set both through
				// SetDoubleState and on the field.
				if (Convert.ToInt64 (value) == 2L) {
					if (Debug.isDebugBuild) {
						DataManager.Instance._coin += 10000;
						DataManager.Instance.SetDoubleState (true);
						DataManager.Instance._DoubleState = true;
						PlayerPrefs.SetInt ("package_bless", 1);
						Purchased ("package_bless");
						gameObject.SetActive (true);
					} else {
						Action<MacaronSDK.IAPManager.PurchaseResult> bidningStartResult = result => {
							switch (result.result.response) {
							case 0: // Success
								DataManager.Instance._coin += 10000;
								DataManager.Instance.SetDoubleState (true);
								DataManager.Instance._DoubleState = true;
								PlayerPrefs.SetInt ("package_bless", 1);
								Purchased ("package_bless");
								break;
							case 7: //Billing warning: item already owned...
								DataManager.Instance._coin += 10000;
								DataManager.Instance.SetDoubleState (true);
								DataManager.Instance._DoubleState = true;
								PlayerPrefs.SetInt ("package_bless", 1);
								Restored ("package_bless");
								break;
							case -1005:	// User Cancled
								PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
								break;
							default:
								break;
							}
						};
						MacaronSDK.IAPManager.Purchase ("package_bless", bidningStartResult);
					}
				}
				// Wing package: 5000 coins, unlocks and equips the costume whose index comes from
				// _inAppWeaponData["package_wing"].
				if (Convert.ToInt64 (value) == 1L) {
					Debug.Log ("WING");
					if (Debug.isDebugBuild) {
						DataManager.Instance._coin += 5000;
						DataManager.Instance.SetCostumeData (DataManager.Instance._inAppWeaponData ["package_wing"].index, false);
						PlayerPrefs.SetInt ("package_wing", 1);
						DataManager.Instance.PlayerCostumeID = DataManager.Instance._inAppWeaponData ["package_wing"].index;
						PassiveManager.Instance.SetCostumeData (DataManager.Instance.PlayerCostumeID);

						Purchased ("package_wing");
					} else {
						Action<MacaronSDK.IAPManager.PurchaseResult> bidningStartResult = result => {
							switch (result.result.response) {
							case 0: // Success
								DataManager.Instance._coin += 5000;
								DataManager.Instance.SetCostumeData (DataManager.Instance._inAppWeaponData ["package_wing"].index, false);
								PlayerPrefs.SetInt ("package_wing", 1);
								DataManager.Instance.PlayerCostumeID = DataManager.Instance._inAppWeaponData ["package_wing"].index;
								Purchased ("package_wing");
								break;
							case 7: //Billing warning: item already owned...
								DataManager.Instance._coin += 5000;
								DataManager.Instance.SetCostumeData (DataManager.Instance._inAppWeaponData ["package_wing"].index, false);
								PlayerPrefs.SetInt ("package_wing", 1);
								DataManager.Instance.PlayerCostumeID = DataManager.Instance._inAppWeaponData ["package_wing"].index;
								PassiveManager.Instance.SetCostumeData (DataManager.Instance.PlayerCostumeID);
								Restored ("package_wing");
								break;
							case -1005:	// User Cancled

								PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
								break;
							default:
								break;
							}
						};
						MacaronSDK.IAPManager.Purchase ("package_wing", bidningStartResult);
					}
				}
		};
		// Ignored when the quit confirmation is already open; otherwise opens it and clears the
		// skip flag.
		CallbackDelegate cancel = delegate(object value) {
			if (PopupManager.Instance._exitAngelShopPopUp.gameObject.activeInHierarchy) {
				return;
			}
			ActiveExitAngelShop ();
			SoundManager.Instance.PlaySFXSound ("SFX_bt_ok");
			PopupManager.Instance._existBackKeySkipActiveFalseState = false;
		};

		PopupManager.Instance.ActivePopup ("AngelShop_0", ok, cancel, cancel);

	}
	/// <summary>
	/// Opens the purchase confirmation and makes SetAciveDoubleFalse the back handler in place of
	/// the quit prompt; closing it either way restores the quit prompt as back handler.
	/// </summary>
	public void ActiveFonfirmShop(){
		PopupManager.Instance.ExistBackKeyDelegate -= ActiveExitAngelShop;
		PopupManager.Instance.ExistBackKeyDelegate += SetAciveDoubleFalse;
		PopupManager.Instance._existBackKeySkipActiveFalseState = false;
		CallbackDelegate ok = delegate(object value) {
			SetAciveDoubleFalse();
		};

		CallbackDelegate cancel = delegate(object value) {
			SetAciveDoubleFalse();
		};

		PopupManager.Instance.ActivePopup ("OKINAPP_0", ok, null, cancel);
	}

	/// <summary>
	/// Asks whether to leave the offer; while this prompt is open, back runs SetAciveDoubleFalse.
	/// </summary>
	public void ActiveExitAngelShop(){
		PopupManager.Instance.ExistBackKeyDelegate -= ActiveExitAngelShop;
		PopupManager.Instance.ExistBackKeyDelegate += SetAciveDoubleFalse;
		// Confirming removes both back handlers and clears both back-key flags before the popups
		// are closed.
		CallbackDelegate ok = delegate(object value) {
			PopupManager.Instance.ExistBackKeyDelegate -= SetAciveDoubleFalse;
			PopupManager.Instance.ExistBackKeyDelegate -= ActiveExitAngelShop;
			PopupManager.Instance._existBackKeySkipActiveFalseState = false;
			PopupManager.Instance._backKeyDefaultState = false;
			PopupManager.Instance.SetActiveFalse(false);
			PopupManager.Instance.SetActiveFalse(false);
			PopupManager.Instance.SetActiveFalse(false);
		};

		// Declining returns to the offer state: quit prompt back as back handler and skip flag set
		// again.
		CallbackDelegate cancel = delegate(object value) {
			PopupManager.Instance.ExistBackKeyDelegate -= SetAciveDoubleFalse;
			PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
			PopupManager.Instance._existBackKeySkipActiveFalseState = true;
		};
		
		PopupManager.Instance.ActivePopup ("AngelQuit_0", ok, null, cancel);
	}

	/// <summary>
	/// Returns the back key to the quit prompt once the confirmation or quit popup is dismissed.
	/// </summary>
	public void SetAciveDoubleFalse(){
		PopupManager.Instance.ExistBackKeyDelegate -= SetAciveDoubleFalse;
		PopupManager.Instance.ExistBackKeyDelegate += ActiveExitAngelShop;
		PopupManager.Instance._existBackKeySkipActiveFalseState = true;
	}

	/// <summary>
	/// Opens the confirmation, marks the offer sold out and sets its text: the given-items header,
	/// a newline and the item line (ITEM1 weapon, ITEM2 wing, ITEM3 bless). An unknown SKU leaves
	/// the text empty.
	/// </summary>
	public void Purchased(string SKU){
		ActiveFonfirmShop ();
		string des = string.Empty;
		if (SKU == "package_wep") {
			des = string.Format( LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_DESC", DataManager.Instance._languageKey ) + "\n" + LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_ITEM1", DataManager.Instance._languageKey ));

		} else if (SKU == "package_bless") {
			des = string.Format( LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_DESC", DataManager.Instance._languageKey ) + "\n" + LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_ITEM3", DataManager.Instance._languageKey ));
		} else if (SKU == "package_wing") {
			des = string.Format( LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_DESC", DataManager.Instance._languageKey ) + "\n" + LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_ITEM2", DataManager.Instance._languageKey ));
		}
		PopupManager.Instance._angelShopPopUp.SetSoldOut ();
		PopupManager.Instance._angelShopConfirmPopup._desc.text = des;
	}
	/// <summary>
	/// Same as Purchased but with the restore header, and it also sets the confirmation title;
	/// Purchased leaves the title unchanged.
	/// </summary>
	public void Restored(string SKU){

		ActiveFonfirmShop ();
		string des = string.Empty;
		if (SKU == "package_wep") {
			des = string.Format( LocalTextData.GetLocalText( "TEXT_OPTION_RESTORE_DSEC", DataManager.Instance._languageKey ) + "\n" + LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_ITEM1", DataManager.Instance._languageKey ));
		} else if (SKU == "package_bless") {
			des = string.Format( LocalTextData.GetLocalText( "TEXT_OPTION_RESTORE_DSEC", DataManager.Instance._languageKey ) + "\n" + LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_ITEM3", DataManager.Instance._languageKey ));
		} else if (SKU == "package_wing") {
			des = string.Format( LocalTextData.GetLocalText( "TEXT_OPTION_RESTORE_DSEC", DataManager.Instance._languageKey ) + "\n" + LocalTextData.GetLocalText( "TEXT_PKG_ITEM_GIVEN_ITEM2", DataManager.Instance._languageKey ));
		}

		PopupManager.Instance._angelShopPopUp.SetSoldOut ();
		PopupManager.Instance._angelShopConfirmPopup._desc.text = des;
		PopupManager.Instance._angelShopConfirmPopup._title.text = LocalTextData.GetLocalText( "TEXT_OPTION_RESTORE", DataManager.Instance._languageKey );
	}
}
