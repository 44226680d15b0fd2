/*
 * Animation-event handlers for the ad monster on the result screen, which switch its particles,
 * reward label and button as the clips call them. The reward label shows AdsTimer's coin reward.
 * It stays current because Start subscribes to DataManager's coin-change event and OnDestroy
 * unsubscribes. eventSetActive hides the cooldown display, hooks it to the ad timer's tick event,
 * then hides the reward and eye effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsMonster : MonoBehaviour 
{
    public Animation _ani;
    public Animation _ani2;

    public ParticleSystem _Eyeparticle;
    public ParticleSystem _Startparticle;

    public GameResultManager _resultManager;

    public Button _button;

    public GameObject _adsReward;
    public Text _adsRewardText;

    public void eventSetActive()
    {        
        _resultManager._coolTime.gameObject.SetActive(false);
        // From here on, each tick from AdsTimer updates the result screen's cooldown display.
        AdsTimer.Instance.OnAdsTimerRunDelegate += _resultManager._coolTime.TimerRun;

        _button.gameObject.SetActive(false);
        _Startparticle.gameObject.SetActive(true);

        eventSetActiveFalse();
    }

    public void eventSetParticleStop()
    {
        _Startparticle.gameObject.SetActive(false);
    }

    public void eventSetActiveFalse()
    {
        _adsReward.SetActive(false);

        _Eyeparticle.Stop();
        _Eyeparticle.gameObject.SetActive(false);
    }

    public void eventSetActiveTrue()
    {
        DisplayRewardText();
        _Eyeparticle.gameObject.SetActive(true);
        _Eyeparticle.Play();
    }

    public void eventPlaySetEyeBye()
    {
        _ani2.Play("Eye_Bye");
    }
    
    public void eventSetDisableButton()
    {
        _button.interactable = false;
    }

    public void eventSetOnEnableButton()
    {
        _button.interactable = true;
    }

    /// <summary>
    /// Returns to the idle clip, hides the start burst, and shows the reward text with the eye
    /// effect.
    /// </summary>
    public void eventSetIdle()
    {
        _ani.Play("Idle");
        eventSetParticleStop();
        eventSetActiveTrue();

    }

    private void OnDestroy()
    {
        DataManager.Instance.eventOnCoinChangeValue -= RefreshAdsReward;
    }

    private void Start()
    {
        DataManager.Instance.eventOnCoinChangeValue += RefreshAdsReward;

        RefreshAdsReward();
    }

    public void DisplayRewardText()
    {
        _adsReward.SetActive(true);
        RefreshAdsReward();
    }

    public void RefreshAdsReward()
    {
        _adsRewardText.text = string.Format("{0}", AdsTimer.Instance.UserGetCoinAdsReward());
    }
}
