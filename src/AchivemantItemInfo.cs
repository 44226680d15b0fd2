/*
 * Fills one achievement or daily-quest row from an AchievemantData record and the player's current
 * count, and passes reward claims back to its AchievemantController. SetAchieve resets the row,
 * looks up the name and description for the current language key, shows the "current / target"
 * progress, picks the reward-button sprite by language, and marks success once the count reaches
 * the target. SetController must be called before OnGetReward. OnGetReward reports the claim to
 * the controller; for coin rewards it also hides the row, records the claim in PlayerPrefs and
 * asks the controller to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class AchivemantItemInfo : MonoBehaviour
{
    public AchievemantController _controller;
    /// <summary>
    /// Shared buffer for the progress text; SetAchieve resets its length after each use so the next
    /// row starts empty.
    /// </summary>
    public StringBuilder _string = new StringBuilder();

    public string _name;
    public string _desc;
    public E.ACHIEVEMANT _achievetype = E.ACHIEVEMANT.NONE;
    public E.REWARDTYPE _rewardType = E.REWARDTYPE.NONE;
    public int _currentIndex = 0;

    public Text _nameText;
    public Text _descText;
    public Text _currentProgress;
    public Text _rewardText;

    public Image _achieveRewardLocal; //보상 받기 한,영 버튼 맞추기
    public Image _rewardSprite;    //코인or멤버십
    public Image _iconSprite;    //진행도 종류별 아이콘

    public GameObject _rewardObject;  //버튼 활성화

    public Button _button;

    public int _index;    //레드닷 표시용 데일리퀘 인덱스

    /// <summary>
    /// Write-only: stores the flag and forwards it to SetSuccess, so every assignment in SetAchieve
    /// goes through that method.
    /// </summary>
    public bool _isSuccess
    {
        set
        {
            isSuccess = value;
            SetSuccess(value);
        }
    }

    private AchievemantData _data;

    private bool isSuccess = false;

    public void SetAchieve(AchievemantData data, int current, int index = 0)
    {
        if (_rewardObject != null)
        {
            _rewardObject.SetActive(true);
        }
        _isSuccess = false;
        _data = data;
        _index = index;

        _rewardType = _data._rewardType;

        _name = LocalTextData.GetLocalText(_data._name, DataManager.Instance._languageKey);
        _desc = LocalTextData.GetLocalText(_data._desc, DataManager.Instance._languageKey);

        _nameText.text = _name;
        _descText.text = _desc;

        _currentIndex = current;
        try
        {
            _iconSprite.sprite = AchievemantManager.Instance._achieveIcon[((int)data._achievetype)];
        }
        catch (System.Exception e)
        {
        }

        _rewardText.text = _data._reward.ToString();

        // Example: a current count of 3 against a _succesCount of 10 gives "3 / 10".
        _string.AppendFormat("{0} / {1}", _currentIndex, _data._succesCount);
        _currentProgress.text = _string.ToString();
        _string.Length = 0;

        if (_achieveRewardLocal != null)
        {
            if (string.Compare(DataManager.Instance._languageKey, "en_US") == 0)
            {
                _achieveRewardLocal.sprite = AchievemantManager.Instance._getSprite[0];
            }
            else
            {
                _achieveRewardLocal.sprite = AchievemantManager.Instance._getSprite[1];
            }
        }


        // A count at or above the target marks the row done, so 12 against 10 still succeeds.
        if (current >= _data._succesCount)
        {
            _isSuccess = true;
        }
    }

    public void SetController(AchievemantController controller)
    {
        _controller = controller;
    }

    /// <summary>
    /// 보상받기 버튼 실제 처리..
    /// </summary>
    public void OnGetReward()
    {
        SoundManager.Instance.PlaySFXSound("SFX_quest_paper");

        if (_data._achievetype == E.ACHIEVEMANT.KILLCOUNTE)
        {
            PlayerPrefs.SetInt("LastBossReward", 1);
        }

        _controller.SetUserGetReward(_data);

        if (_data._rewardType == E.REWARDTYPE.COIN)
        {
            gameObject.SetActive(false);
            // The key includes the row's daily index, so index 2 stores 2 under "Daily2Reward".
            PlayerPrefs.SetInt(string.Format("Daily{0}Reward", _index), 2);

            _controller.CheckAchievement();
            _controller.SetDailyArchievemant();
        }
    }

    private void SetSuccess(bool value)
    {
    }
}
