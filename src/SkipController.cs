/*
 * Offers the player a head start sized from their high score, and charges coins when they accept
 * it. Init has to run before Unity calls Start, because Start reads the price at _skipCount - 1.
 * Init either lays out the offer (skipped score, progress arrow, best-score marker and destination
 * name) or hides the panel and invokes the callback at once. EventSkip and OnClose both finish by
 * hiding the panel and invoking the callback with null.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipController : MonoBehaviour {

	public Text _readyMoney;
	public Text _needsCoin;
	/// <summary>
	/// Number of ten-score steps offered. The price table is indexed at _skipCount - 1, so this
	/// must be at least 1 before Start or EventSkip read it.
	/// </summary>
	private int _skipCount;
	public RectTransform _arrowImg;
	private CallbackDelegate _callback;
	public Image _bestImg;
	public Text _ok, _cancel;
	public Text _bestScoreText;
	public Text _canSkipKillText;
	public Image _dimdBurstBtn;
	public Text _dimdBurstText;
	public Image _dimdBurstCoin;
	public Text _dimdBurstCoinText;
	public Text _needsCoinAlarmText;
	public Text _skipDifficultyText;

	public Animator _needsCoinAlarmAnim;

	void Start()
	{
		_readyMoney.text = string.Format("{0}", DataManager.Instance._coin);
		_ok.text = string.Format("{0}<i>!!</i>", LocalTextData.GetLocalText("TEXT_BOOST", DataManager.Instance._languageKey));
		_cancel.text = LocalTextData.GetLocalText("TEXT_START", DataManager.Instance._languageKey);
		_bestScoreText.text = string.Format("{0}", DataManager.Instance._highScore);
		// When the coins don't cover this step's price, the boost button and its price are faded
		// but still clickable; EventSkip checks the price again.
		int requireCoin = DataManager.Instance._gameSettings._stageJumpPrice[_skipCount - 1];
		if(requireCoin > DataManager.Instance._coin)
		{
			_dimdBurstBtn.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			_dimdBurstText.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			_dimdBurstCoin.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
			_dimdBurstCoinText.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		}
		_needsCoinAlarmText.text = LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey);
	}
	// Use this for initialization
	public void Init (CallbackDelegate callback)
	{
		_callback = callback;
		int highScore = DataManager.Instance._highScore;
		if (highScore > 20)
		{
			// Example: a high score of 157 gives multi = (int)(137 * 0.1) = 13, which is then
			// capped by a tenth of _stageJumpMax. That offers 130 points. Scores from 21 to 29
			// give 0 and close the panel.
			int multi = (int)((highScore - 20 ) * 0.1f);
			int limit = (int)(DataManager.Instance._gameSettings._stageJumpMax * 0.1f);
			if ( multi > 0 )
			{
				multi = Mathf.Min(multi, limit);

				_canSkipKillText.text = string.Format("{0}", multi * 10);
				_skipCount = multi;
				_needsCoin.text = string.Format("{0}", DataManager.Instance._gameSettings._stageJumpPrice[_skipCount - 1]);

				// For multi 13, firstDifficult is 1 and scopDifficult is 3, so the arrow is 66 + 2
				// * 68 = 202 wide. A scopDifficult of 0 uses the full nine extra cells.
				int firstDifficult = (int)(multi * 0.1f);
				int scopDifficult = multi - 10 * firstDifficult;
				_arrowImg.sizeDelta = new Vector2(66 + Mathf.Min(scopDifficult == 0 ? 9 : scopDifficult - 1, 10) * 68 , _arrowImg.rect.height);
				int tempHighScore = highScore;
				// Under 400, the hundreds are removed so the marker stays on a 0–100 track. For
				// example, 157 becomes 57, and the marker moves (57 - 1) * 6.82 to the right.
				if (firstDifficult > 0 && scopDifficult < 9 && highScore < 400)
				{
					tempHighScore = highScore - (int)(highScore * 0.01f) * 100;
				}
				RectTransform rect_Best = _bestImg.GetComponent<RectTransform>();
				rect_Best.localPosition = new Vector2(rect_Best.localPosition.x + (Mathf.Min(tempHighScore, 100)-1) * 6.82f, rect_Best.localPosition.y);

				// The destination counts 25-point stages: 130 / 25 = 5 picks TEXT_STAGE6_NAME and
				// color theme 5 % 4 = 1.
				int diff = (multi * 10) / 25;

				_skipDifficultyText.text = LocalTextData.GetLocalText(string.Format("TEXT_STAGE{0}_NAME", diff + 1), DataManager.Instance._languageKey);
				int theme = diff%4;
				switch(theme)
				{
				case 0:
					_skipDifficultyText.color = new Color(0.8509804f, 0.85882354f, 0.72156864f,1.0f);
					break;
				case 1:
					_skipDifficultyText.color = new Color(0.043137256f, 0.7647059f, 0.18039216f,1.0f);
					break;
				case 2:
					_skipDifficultyText.color = new Color(0.20392157f, 0.54509807f, 0.9254902f,1.0f);
					break;
				case 3:
					_skipDifficultyText.color = new Color(0.5019608f, 0.23137255f, 0.9843137f,1.0f);
					break;
				case 4:
					_skipDifficultyText.color = new Color(0.79607844f, 0.0f, 0.0f,0.0f);
					break;
				}

			}
			else
			{
				gameObject.SetActive(false);
				_callback(null);
			}
		}
		else
		{
			gameObject.SetActive(false);
			_callback(null);
		}
	}
	// 버튼 클릭시 해당 STAGE에 대한 행동을 처리한다.
	public void EventSkip()
	{
		// The price is read again here, so the check uses the current coin balance. If it fails,
		// the panel stays open.
		int requireCoin = DataManager.Instance._gameSettings._stageJumpPrice[_skipCount - 1];
		if(requireCoin > DataManager.Instance._coin)
		{
			SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
			PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey), null);
		}
		else
		{
			DataManager.Instance._coin -= requireCoin;
			// The stored skip is in score points, ten per step.
			DataManager.Instance.SkipCount = _skipCount * 10;
			gameObject.SetActive(false);
			_callback(null);
		}
	}
	public void OnClose()
	{
		gameObject.SetActive(false);
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		_callback(null);
	}
}
