/*
 * Drives a scrollable minimap of stage points, one button per 25 score, where the player picks how
 * far ahead to start and pays coins for it. ButtonInit labels the buttons and wires their
 * handlers. The Rendering methods draw the whole road, the cleared road and the selected road,
 * each with 25 vertices per segment. Init opens selection mode and preselects the furthest cleared
 * stage through RefreshCost, which calls SelectedRoad. InitProcess is view-only and places a
 * cursor at the exact best score. _skipOrder and _clearCount carry state between these calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;

public class SkipMinimapController : MonoBehaviour {
	public List<Text> _skipGradeTexts = new List<Text>();
	private List<Vector3> _btnPos = new List<Vector3>();

	public ScrollRect _scrollRect;
	public LineRenderer _lineRenderer;
	public LineRenderer _clearLineRenderer;
	public LineRenderer _selectedLineRenderer;
	public Button[] _skipGradeButtons;
	public GameObject _miniMapObject;
	private CallbackDelegate _callback;

	public Text _readyMoney;
	public Text _needsCoin;
	public Text _ok, _cancel, _onlycancel;
	public Image _dimdBurstBtn;
	public Text _dimdBurstText;
	public Image _dimdBurstCoin;
	public Text _dimdBurstCoinText;
	public Text _needsCoinAlarmText;

	public Animator _needsCoinAlarmAnim;
	/// <summary>
	/// Cleared stage count. It is set only by RenderingClearRoad and read by SelectedRoad.
	/// </summary>
	private int _clearCount;

	/// <summary>
	/// Selected stage order. It stays 0 until RefreshCost runs, and both the price and the skipped
	/// score come from it.
	/// </summary>
	private int _skipOrder;

	public Text _skipHelperText;

	Color ColorTextButtonOn = new Color(191/255.0f, 115/255.0f, 8/255.0f);
	Color ColorTextButtonClear = new Color(105/255.0f, 63/255.0f, 39/255.0f);
	Color ColorTextButtonLock = new Color(169/255.0f, 117/255.0f, 70/255.0f);
	public GameObject _canSkipButtons;
	public GameObject _startButton;

	public Sprite _mapPointLockNormal;
	public Sprite _mapPointStartSelected;
	public Sprite _mapPointUnlockNormal;
	public Sprite _mapPointUnlockPush;
	public Sprite _mapPointOnNormal;
	public Sprite _mapPointOnSelected;

	public GameObject _closeButton;
	public GameObject _currentScoreCursor;
	public Text _currentScoreBestText;

	public GameObject _gradationLeft;
	public GameObject _gradationRight;

	/// <summary>
	/// x runs from 0 at the left edge to 1 at the right, so each fade is hidden only when the view
	/// sits at its edge.
	/// </summary>
	public void OnValueChanged(Vector2 position)
	{
		if (position.x > 0) 
		{
			_gradationLeft.SetActive(true);
		}
		else
		{
			_gradationLeft.SetActive(false);
		}
		if (position.x < 1)
		{
			_gradationRight.SetActive(true);
		}
		else
		{
			_gradationRight.SetActive(false);
		}
	}

	private void RefreshCost(int order)
	{
		// Example: order 3 with a multiplier of 2 costs (int)(3 * 25 * 2) = 150. Both branches set
		// every alpha, because an earlier selection may have dimmed the button.
		float priceMult = DataManager.Instance._gameSettings._stageJumpPriceMult;
		int coin = (int)(order * 25f * priceMult);
		if(coin > DataManager.Instance._coin)
		{
			_dimdBurstBtn.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			_dimdBurstText.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
			_dimdBurstCoin.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
			_dimdBurstCoinText.color = new Color(254/255.0f, 247/255.0f, 211/255.0f, 0.3f);
		}
		else
		{
			_dimdBurstBtn.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			_dimdBurstText.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
			_dimdBurstCoin.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			_dimdBurstCoinText.color = new Color(254/255.0f, 247/255.0f, 211/255.0f, 1.0f);
		}
		_needsCoin.text = string.Format("{0}", coin);
		_skipOrder = order;
		// TEXT_BOOST serves as a format string, and its placeholder receives the skipped score,
		// for example 75 for order 3.
		_ok.text = string.Format(LocalTextData.GetLocalText("TEXT_BOOST", DataManager.Instance._languageKey), _skipOrder * 25);
		SelectedRoad();
	}

	/// <summary>
	/// Sprite and text color saved on press and restored on release. One pair is shared by all
	/// buttons, so a press and its release must come in pairs.
	/// </summary>
	private Sprite prevImage;
	private Color prevTextColor;
	private bool bFlag;

	private void OnClickStage(int order)
	{
		// order is the button index minus one, so clicking button i selects order i.
		RefreshCost(order + 1);
	}
	private void OnPointDownStage(int order)
	{
		// Only interactable points show the pressed look.
		if(_skipGradeButtons[order + 1].interactable)
		{
			prevImage = _skipGradeButtons[order + 1].image.sprite;
			prevTextColor = _skipGradeTexts[order + 1].color;
			_skipGradeButtons[order + 1].image.sprite = _mapPointUnlockPush;
			_skipGradeTexts[order + 1].color = ColorTextButtonClear;
		}
	}
	private void OnPointUpStage(int order)
	{
		if(_skipGradeButtons[order + 1].interactable)
		{
			_skipGradeButtons[order + 1].image.sprite = prevImage;
			_skipGradeTexts[order + 1].color = prevTextColor;
		}
	}

	void ButtonInit()
	{
		for(int i = 0 ; i < _skipGradeButtons.Length ; ++i)
		{
			// Button i stands for score i * 25. Button 0 is the start point and gets no label text
			// and no handlers.
			_skipGradeButtons[i].name = string.Format("{0}", i * 25);
			if(i != 0)
			{
				Text gradeText = _skipGradeButtons[i].GetComponentInChildren<Text>(); 
				// Texts are appended in button order, so _skipGradeTexts[i] matches
				// _skipGradeButtons[i] only when the list starts empty.
				_skipGradeTexts.Add(gradeText);
				_skipGradeTexts[i].text = string.Format("{0}", i * 25);
				_skipGradeTexts[i].color = ColorTextButtonLock;
				// The lambda captures a copy made in each pass; capturing the loop variable itself
				// would give it the loop's final value.
				int idx = i - 1;
				_skipGradeButtons[i].onClick.AddListener(() => {OnClickStage(idx);});

				// Each non-start button needs an EventTrigger component.
				EventTrigger eventTrigger = _skipGradeButtons[i].GetComponent<EventTrigger>();
				UnityAction<int> actionDown = OnPointDownStage;
				AddEventTrigger(eventTrigger, EventTriggerType.PointerDown, actionDown, idx);
				UnityAction<int> actionUp = OnPointUpStage;
				AddEventTrigger(eventTrigger, EventTriggerType.PointerUp, actionUp, idx);
			}
			else
			{
				Text gradeText = _skipGradeButtons[i].GetComponentInChildren<Text>();
				_skipGradeTexts.Add(gradeText); 
			}
			_btnPos.Add(_skipGradeButtons[i].transform.localPosition);
		}
	}

	public void OnBeginDrag(BaseEventData data)
	{
		// Forwards this drag phase to _scrollRect; the cast gives null for event data that isn't
		// pointer data.
		PointerEventData d = data as PointerEventData;
		_scrollRect.OnBeginDrag(d);
	}
	
	public void OnDrag(BaseEventData data)
	{
		PointerEventData d = data as PointerEventData;
		_scrollRect.OnDrag(d);
	}
	
	public void OnEndDrag(BaseEventData data)
	{
		PointerEventData d = data as PointerEventData;
		_scrollRect.OnEndDrag(d);
	}

	public void AddEventTrigger(EventTrigger eventTrigger, EventTriggerType eventTriggerType, UnityAction<int> action, int order)
	{
		// The listener ignores the event data and calls action with the order captured here.
		EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
		triggerEvent.AddListener((BaseEventData value) =>
		                         {
			action(order);
		});
		
		EventTrigger.Entry entry = new EventTrigger.Entry
		{
			callback = triggerEvent,
			eventID = eventTriggerType
		};
		eventTrigger.triggers.Add(entry);
	}

	//라인 전체를 어둡게 찍어준다
	public void RedneringAllRoad()
	{
		// With 9 buttons there are 8 segments of 25 vertices, 200 in all. Each segment samples
		// from t = 1/25 to 25/25, so it ends on the next button and never repeats the previous
		// one.
		int length = _skipGradeButtons.Length;
		_lineRenderer.SetVertexCount(((length - 1) * 25));
		int count = 0;
		for(int i = 0 ; i < length - 1 ; ++i)
		{
			for(int j = 0 ; j < 25 ; ++j)
			{
				float x = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.x, _skipGradeButtons[i+1].transform.localPosition.x, (j + 1) / 25.0f);
				float y = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.y, _skipGradeButtons[i+1].transform.localPosition.y, (j + 1) / 25.0f);
				_lineRenderer.SetPosition(count++, new Vector3(x, y, 0.0f));
			}
		}
	}

	//클리어한 코스만큼 라인을 찍어준다
	public void RenderingClearRoad()
	{
		//클리어한 코스정보를 가져온다
		int clearCount = Mathf.Min(DataManager.Instance._highScore, DataManager.Instance._gameSettings._stageJumpMax) / 25;
		_clearCount = clearCount;
		_clearLineRenderer.SetVertexCount((clearCount * 25));
		int count = 0;

		for(int i = 0 ; i < clearCount ; ++i)
		{
			_skipGradeButtons[i + 1].image.sprite = _mapPointUnlockNormal;
			_skipGradeTexts[i + 1].color = ColorTextButtonClear;
			for(int j = 0 ; j < 25 ; ++j)
			{
				float x = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.x, _skipGradeButtons[i+1].transform.localPosition.x, (j + 1) / 25.0f);
				float y = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.y, _skipGradeButtons[i+1].transform.localPosition.y, (j + 1) / 25.0f);
				_clearLineRenderer.SetPosition(count++, new Vector3(x, y, 0.0f));
			}
		}
	}

	public void RenderingClearRoadWithCurrentPosition()
	{
		int clearCount = Mathf.Min(DataManager.Instance._highScore, DataManager.Instance._gameSettings._stageJumpMax) / 25;
		int scoreCount = Mathf.Min(DataManager.Instance._highScore, DataManager.Instance._gameSettings._stageJumpMax);

		// One vertex per score point, so the line can end inside a segment. Score 80 fills
		// segments 0 to 2 (75 vertices) plus 5 vertices of segment 3.
		_clearLineRenderer.SetVertexCount((scoreCount));
		Vector2 curPos = new Vector2(_skipGradeButtons[0].transform.localPosition.x, _skipGradeButtons[0].transform.localPosition.y);
		int count = 0;
		for(int i = 0 ; i <= clearCount ; ++i)
		{
			for(int j = 0 ; j < 25 ; ++j)
			{
				// For a multiple of 25, the extra segment stops here before reading the next
				// button. A score of 0 leaves the cursor on the start point.
				if(count == scoreCount)
				{
					break;
				}
				float x = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.x, _skipGradeButtons[i+1].transform.localPosition.x, (j + 1) / 25.0f);
				float y = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.y, _skipGradeButtons[i+1].transform.localPosition.y, (j + 1) / 25.0f);
				// A point unlocks only once its whole segment is drawn.
				if(j == 24)
				{
					_skipGradeButtons[i + 1].image.sprite = _mapPointUnlockNormal;
					_skipGradeTexts[i + 1].color = ColorTextButtonClear;
				}
				_clearLineRenderer.SetPosition(count++, new Vector3(x, y, 0.0f));
				
				curPos = new Vector2(x, y);
				
			}
		}
		_currentScoreCursor.transform.localPosition = new Vector3(curPos.x, curPos.y, -2.0f);
	}
	
	//단계를 표시
	public void SelectedRoad()
	{
		int order = _skipOrder;
		// Order 3 draws 75 vertices, gives points 1 and 2 the on sprite and gives point 3 the
		// selected sprite.
		_selectedLineRenderer.SetVertexCount((order * 25));
		int count = 0;
		for(int i = 0 ; i <= order - 1 ; ++i)
		{
			if(i != order - 1)
			{
				_skipGradeButtons[i + 1].image.sprite = _mapPointOnNormal;
				_skipGradeTexts[i + 1].color = ColorTextButtonOn;
			}
			else
			{
				_skipGradeButtons[i + 1].image.sprite = _mapPointOnSelected;
				_skipGradeTexts[i + 1].color = ColorTextButtonOn;
			}
			for(int j = 0 ; j < 25 ; ++j)
			{
				float x = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.x, _skipGradeButtons[i+1].transform.localPosition.x, (j + 1) / 25.0f);
				float y = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.y, _skipGradeButtons[i+1].transform.localPosition.y, (j + 1) / 25.0f);
				_selectedLineRenderer.SetPosition(count++, new Vector3(x, y, 0.0f));
			}
		}

		// Points between the selection and _clearCount go back to the unlocked look, which undoes
		// a larger earlier selection.
		if(order < _clearCount)
		{
			for(int i = order + 1 ; i <= _clearCount ; ++i)
			{
				_skipGradeButtons[i].image.sprite = _mapPointUnlockNormal;
				_skipGradeTexts[i].color = ColorTextButtonClear;
			}
		}
	}
	
	//일반모드
	public void InitProcess(CallbackDelegate callback)
	{
		ButtonInit();
		RedneringAllRoad();
		// With the helper text empty, OnClose skips the decline tracking.
		_skipHelperText.text = string.Empty;

		_callback = callback;
		for(int i = 0 ; i < _skipGradeButtons.Length ; ++i)
		{
			_skipGradeButtons[i].interactable = false;
		}

		int highScore = DataManager.Instance._highScore;
		if (highScore >= 25)
		{
			int clearCount = highScore / 25;
			// The cleared count is capped by _stageJumpMax / 25 and by the button count. For
			// example, score 100 with a max of 200 and 9 buttons gives 4.
			int roundCount = Mathf.Min(DataManager.Instance._gameSettings._stageJumpMax / 25, _skipGradeButtons.Length); 
			clearCount = Mathf.Min(clearCount, roundCount);

			// The guard keeps clearCount at 1 or more here. The map shifts so the last cleared
			// point is in view, clamped between 0 and minus the map width: a point at x 500 on a
			// 1200-wide map gives -500.
			float mapPosX = Mathf.Min(0.0f, - _skipGradeButtons[clearCount - 1].transform.localPosition.x);
			RectTransform rec = _miniMapObject.GetComponent<RectTransform>();
			mapPosX = Mathf.Max(mapPosX, -rec.rect.width);
			_miniMapObject.transform.localPosition = new Vector3(mapPosX, transform.localPosition.y);
		}

		_currentScoreBestText.text = string.Format("BEST {0}", highScore);
		_currentScoreCursor.SetActive(true);
		_closeButton.SetActive(true);

		// Must come after ButtonInit, which fills the text list used here.
		RenderingClearRoadWithCurrentPosition();
	}

	// Use this for initialization
	public void Init (CallbackDelegate callback)
	{
		ButtonInit();
		RedneringAllRoad();
		// RenderingClearRoad runs first, so _clearCount is set before RefreshCost calls
		// SelectedRoad.
		RenderingClearRoad();
		
		_skipHelperText.text = LocalTextData.GetLocalText("TEXT_JUMP_DESC", DataManager.Instance._languageKey);
		_callback = callback;
		int highScore = DataManager.Instance._highScore;
		if (highScore >= 25)
		{
			_readyMoney.text = string.Format("{0}", DataManager.Instance._coin);
			// At this point _skipOrder has not been chosen yet; RefreshCost below rewrites this
			// label.
			_ok.text = string.Format(LocalTextData.GetLocalText("TEXT_BOOST", DataManager.Instance._languageKey), _skipOrder * 25);
			_cancel.text = LocalTextData.GetLocalText("TEXT_START", DataManager.Instance._languageKey);
			_needsCoinAlarmText.text = LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey);
			
			int clearCount = highScore / 25;
			int roundCount = Mathf.Min(DataManager.Instance._gameSettings._stageJumpMax / 25, _skipGradeButtons.Length); 
			clearCount = Mathf.Min(clearCount, roundCount);
			// Points above the cleared count are disabled, and the others keep their current
			// interactable state.
			for(int i = clearCount + 1 ; i < _skipGradeButtons.Length ; ++i)
			{
				_skipGradeButtons[i].interactable = false;
			}

			float mapPosX = Mathf.Min(0.0f, - _skipGradeButtons[clearCount - 1].transform.localPosition.x);
			RectTransform rec = _miniMapObject.GetComponent<RectTransform>();
			mapPosX = Mathf.Max(mapPosX, -rec.rect.width);
			_miniMapObject.transform.localPosition = new Vector3(mapPosX, transform.localPosition.y);

			// Preselects the furthest cleared stage and prices it.
			RefreshCost(clearCount);
			_canSkipButtons.SetActive(true);
		}
		else
		{
			// Below 25, no stage is cleared, so only the start point is shown as selected.
			for(int i = 1 ; i < _skipGradeButtons.Length ; ++i)
			{
				_skipGradeButtons[i].interactable = false;
			}
			_skipGradeButtons[0].image.sprite = _mapPointStartSelected;
			_skipGradeTexts[0].color = ColorTextButtonOn;
			_onlycancel.text = LocalTextData.GetLocalText("TEXT_START", DataManager.Instance._languageKey);
			_startButton.SetActive(true);
		}
	}
	// 버튼 클릭시 해당 STAGE에 대한 행동을 처리한다.
	public void EventSkip()
	{
		float priceMult = DataManager.Instance._gameSettings._stageJumpPriceMult;
		// Uses the same formula as RefreshCost, checked against the balance at the moment of the
		// click. If it fails, the panel stays open.
		int coin = (int)(_skipOrder * 25f * priceMult);
		if(coin > DataManager.Instance._coin)
		{
			SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
			PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey), null);
		}
		else
		{
			DataManager.Instance._coin -= coin;
			// Stored in score points: order 3 stores 75.
			DataManager.Instance._skipCount = _skipOrder * 25;
			TrackingManager.TrackSkipTrue(DataManager.Instance._skipCount, coin);
			TrackingManager.TrackGoldUse(coin, TrackingManager.GoldUseType.Skip);
			gameObject.SetActive(false);
			_callback(null);
		}
	}

	public void OnClose()
	{
		// 여기로 들어왔고 텍스트가 비어있지 않으면 선택하지 않았다는 뜻, 잘못된 선택일뿐 아무런 action을 했다는 것은 아니다.
		if (_skipHelperText.text != string.Empty)
		{
			TrackingManager.TrackSkipFalse();
		}

		// The callback receives null on both exit paths.
		gameObject.SetActive(false);
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		_callback(null);
	}
}
