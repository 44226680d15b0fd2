/*
 * Drives the options panel: localizes its labels, binds the music and effects sliders to the sound
 * sources, and relays button presses to social, recording, store, tutorial and purchase-restore
 * features. Awake sets the labels, attaches the slider listeners, loads the saved volumes into the
 * sliders and then hides the panel. OnEnable adds the panel to the popup manager's active list
 * each time it is shown. Most buttons play the same click sound first. The mute buttons only move
 * the sliders, so icon and volume updates always go through the slider listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using MacaronSDK;
using ChartboostSDK;
using System.Text;

public class OptionController : MonoBehaviour
{
    public Slider BGMSlider;
    public Slider SFXSlider;
    public Image _bgmSprite;
    public Image _sfxSprite;
    public Sprite _bgmVolumeOn;
    public Sprite _bgmVolumeOff;
    public Sprite _sfxVolumeOn;
    public Sprite _sfxVolumeOff;

    public Text _titleText;
    public Text _fanSiteText;
    public Text _creditText;
    public Text _moreGamesText;
    public Text _tutorialReplay;
    public Text _purchaseText;
    public Text _eulaText;

    /// <summary>
    /// Reused buffer for the restore-purchase message; it is emptied after each popup.
    /// </summary>
    StringBuilder _string = new StringBuilder();

    void OnEnable()
    {
        PopupManager.Instance._currentActivePopUp.Add(gameObject);
    }

    void Awake()
    {
        _titleText.text = LocalTextData.GetLocalText("TEXT_OPTION_TITLE", DataManager.Instance._languageKey);
        _fanSiteText.text = LocalTextData.GetLocalText("TEXT_OPTION_FAN_SITE", DataManager.Instance._languageKey);
        _creditText.text = LocalTextData.GetLocalText("TEXT_OPTION_CREDIT", DataManager.Instance._languageKey);
        _tutorialReplay.text = LocalTextData.GetLocalText("TEXT_OPTION_TUTORIAL", DataManager.Instance._languageKey);
        // This label is optional; a missing reference is skipped instead of being assigned.
        if (_moreGamesText != null) _moreGamesText.text = LocalTextData.GetLocalText("TEXT_OPTION_MORE_GAMES", DataManager.Instance._languageKey);
        _purchaseText.text = LocalTextData.GetLocalText("TEXT_OPTION_RESTORE", DataManager.Instance._languageKey);
        _eulaText.text = LocalTextData.GetLocalText("TEXT_OPTION_EULA", DataManager.Instance._languageKey);
        // Listeners read the slider's current value, not the event argument. They are added before
        // the saved volumes are assigned below, so assigning those values applies them to the
        // sound sources and icons. If a saved value equals the slider's current value, no change
        // event fires and the sources are left untouched.
        BGMSlider.onValueChanged.AddListener((float a) => { SetBGMVolume(BGMSlider.value); });
        SFXSlider.onValueChanged.AddListener((float a) => { SetSFXVolume(SFXSlider.value); });

        BGMSlider.value = DataManager.Instance.BGMVolume;
        SFXSlider.value = DataManager.Instance.SFXVolume;

		// The panel starts hidden once initialized and is shown later by enabling it.
		gameObject.SetActive(false);
    }

    public void SetBGMVolume(float value)
    {
        // Only an exact 0 shows the off icon; any small nonzero value such as 0.01 still shows the
        // on icon.
        if (value == 0)
        {
            _bgmSprite.sprite = _bgmVolumeOff;
        }
        else
        {
            _bgmSprite.sprite = _bgmVolumeOn;
        }
        SoundManager.Instance._BGM_Source.volume = value;
    }

    public void SetSFXVolume(float value)
    {
        if (value == 0)
        {
            _sfxSprite.sprite = _sfxVolumeOff;
        }
        else
        {
            _sfxSprite.sprite = _sfxVolumeOn;
        }
        // The effects slider sets both effect sources, so those two always share one volume.
        SoundManager.Instance._SFX_Source.volume = value;
        SoundManager.Instance._BGMSFX_Source.volume = value;
    }

    public void OnBGMButton()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        // Acts as a mute toggle: 0.4 goes to 0, and pressing again goes to 1, not back to 0.4. The
        // value change fires the slider listener, which updates the icon and the source.
        if (BGMSlider.value != 0)
        {
            BGMSlider.value = 0;
        }
        else
        {
            BGMSlider.value = 1;
        }

    }

    public void OnSFXButton()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        if (SFXSlider.value != 0)
        {
            SFXSlider.value = 0;
        }
        else
        {
            SFXSlider.value = 1;
        }
    }

    public void OnAchievenemtOpen()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        SocialManager.Instance.OpenAchievements();
    }

    public void OnLeaderboardOpen()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

        SocialManager.Instance.OpenLeaderBoard();
    }

	public void EveryplayStart()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

		EveryplayManager.Instance.StartRecording();
	}
	public void EveryplayEnd()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

		EveryplayManager.Instance.UploadEveryplay("Score" , 10);
	}
    public void EveryplayOpen()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

        EveryplayManager.Instance.OpenEveryPlay();
    }
    public void OnCreditOpen()
    {
    }

    public void OnFansiteOpen()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        Application.OpenURL("https://fansite.example/game");
    }

    public void OnMoreGamesOpen()
    {
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		Chartboost.showMoreApps(CBLocation.Default);
    }

    public void OnTutorialReplay()
    {
        // The flag is set before the load starts, so it is already in place when the scene at
        // build index 2 loads.
        DataManager.Instance._replayTutorial = true;
        Application.LoadLevelAsync(2);
    }

    public void OnRestorePurchase()
    {
        // The restore result is not inspected; the Android inventory is read directly instead.
        System.Action<IAPManager.RestoreResult> callback = (result) =>
        {
            for(int i = 0; i< SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.products.Count; i++)
            {
                GoogleProductTemplate product = SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.products[i];
                // Unpurchased products are skipped; each purchased one adds its title on its own
                // line and is restored by SKU.
                if (!SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.IsProductPurchased(product.SKU))
                {
                    continue;
                }
                _string.Append(product.title);
                _string.Append("\n");
                DataManager.Instance.RestoreItem(product.SKU);
            }
            // If nothing is purchased, the popup shows the title with an empty body.
            PopupMessage.ShowPopup(LocalTextData.GetLocalText("TEXT_OPTION_RESTORE", DataManager.Instance._languageKey), _string.ToString(), "Ok");
            // Clearing the shared builder keeps a later restore from repeating these titles.
            _string.Length = 0;
        };
        IAPManager.Restore(callback, string.Empty, string.Empty);
    }

    public void OnEulaButton()
    {
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		Application.OpenURL("https://eula.example/terms");
    }
}
