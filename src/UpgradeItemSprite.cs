/*
 * Holds the sprite and texture assets for the upgrade screen. On Awake it indexes skill icons and
 * weapon sprites by asset name, so the item and popup scripts can look them up by string. Lookups
 * only work after Awake, because the dictionaries are created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeItemSprite : MonoBehaviour {

	//무기
	public List<Sprite> _itemOnSprite;    //이게 기본 스프라이트라 꼭 들어가 있어야 합니다.

	//[1] 스킬 아이콘
	[SerializeField]
	private List<Sprite> _skillIcon;
	/// <summary>
	/// Keyed by each sprite's asset name, so two sprites with the same name in one source list make
	/// Add throw in Awake.
	/// </summary>
	public Dictionary<string, Sprite> _userSkillIcon;
    public Dictionary<string, Sprite> _userGunIcon;
    /// <summary>
    /// Maps a skill icon's name to its position in _skillIcon; for example, the third entry maps to
    /// 2.
    /// </summary>
    public Dictionary<string, int> _skillUpgradeIndex;

    //[7] 캐릭터 업그레이드 의상
    public List<Texture2D> _playerFront;
    public List<Texture2D> _playerBack;

    //[8] 의상
    public List<Sprite> _skillOn;
    public List<Sprite> _skillOff;
    public List<Sprite> _toastNoti;
    public List<Sprite> _costumeLock;
    public List<Sprite> _costumeUnlock;
    
    //[10] 버튼 이펙트
    [HideInInspector]
    public Sprite _onUpgrade;
    public Sprite _offUpgrade;
    [HideInInspector]
    public Sprite _isUpgrade;
    public List<Sprite> _onUpgradelist;

    //[10] 선택 - 해제 스프라이트
    [HideInInspector]
    public Sprite _selectSprite;

    //[11] 버튼 스프라이트
	public Sprite _tabOnSprite;
	public Sprite _tabOffSprite;

	//[12] 버튼 스프라이트
	public Sprite _tabOnCostumeSprite;
	public Sprite _tabOffCostumeSprite;

	//배경
	public Sprite _weaponUnlockBG;
	public Sprite _weaponLockBG;
	
	public Sprite _costuneUnlockBG;
	public Sprite _costuneLockBG;
	
	//PC에 표시하는 스프라이트
	public Sprite _inAppPurchase;
	public Sprite _coinPurchase;
	public Sprite _aCoinPurchase;

    public GameObject _iconLight;

    private void Awake () {
        _userSkillIcon = new Dictionary<string, Sprite>();
        _skillUpgradeIndex = new Dictionary<string, int>();
        _userGunIcon = new Dictionary<string, Sprite>();
        
        for (int i = 0; i < _skillIcon.Count; ++i) {
            _userSkillIcon.Add(_skillIcon[i].name, _skillIcon[i]);
            _skillUpgradeIndex.Add(_skillIcon[i].name, i);
        }
        
        for (int i = 0; i < _itemOnSprite.Count; ++i) {
            _userGunIcon.Add(_itemOnSprite[i].name, _itemOnSprite[i]);
        }
    }
    
    /// <summary>
    /// These use the dictionary indexer, so an unknown key throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public Sprite GetGunSprite(string key) {
        return _userGunIcon[key];
    }

    public int GetIconIndex(string key) {
        return _skillUpgradeIndex[key];
    }

    public Sprite GetIconSprite(string key) {
        return _userSkillIcon[key];
    }
}
