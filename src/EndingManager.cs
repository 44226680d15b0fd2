/*
 * Plays the ending scene: on Start it fades a white overlay, triggers the _elise animation and
 * zooms the camera, and once EventEndingEnd is called it fills the localized dialogue texts and
 * runs Ending, which chains fades and text reveals before showing the infinity-mode button. The
 * UtilFuncs fades are started without being awaited, so each step's pacing comes from its own
 * WaitForSeconds. GoInfinityMode loads scene index 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EndingManager : MonoBehaviour
{
	public Camera _camera;
	public Animator _elise;
	public Image _whiteBG;
	public Image _whiteBG2;
	public Image _endingImage;
	public Text[] _endingText;
	public Image _endingImage2;
	public Image _endingBlack;
	public Image _endingFin;
	public Text _endingInfinityHelp;
	public GameObject _goInfinityButton;

	public void Start ()
	{
		StartCoroutine (UtilFuncs.ImageFadeTo (_whiteBG, 0, 1.5f));
		// The camera zoom starts 0.5 seconds after this animation trigger, through
		// EliseAnimationStart.
		StartCoroutine ("EliseAnimationStart");
	}

	IEnumerator EliseAnimationStart ()
	{
		_elise.SetTrigger ("Play");
		yield return new WaitForSeconds (0.5f);
		StartCoroutine ("CameraZoomIn");
	}

	public void EventEndingEnd ()
	{
		// Must run before Ending, because the texts revealed there are filled and made fully
		// transparent here; keys count from 1, so _endingText[0] gets TEXT_DIALOGUE_ENDING_1.
		_endingInfinityHelp.text = LocalTextData.GetLocalText ("TEXT_STAGE_INFINITY_START", DataManager.Instance._languageKey);

		for (int i = 0; i < _endingText.Length; i++) {
			_endingText [i].text = LocalTextData.GetLocalText ("TEXT_DIALOGUE_ENDING_" + (i + 1), DataManager.Instance._languageKey);
			_endingText [i].color = new Color (1, 1, 1, 0);
			_endingText [i].gameObject.SetActive (true);
		}

		StartCoroutine ("Ending");
	}

	IEnumerator Ending ()
	{
		yield return new WaitForSeconds (0.5f);

		// Each step is awaited in turn, so the button appears only after every step's wait has
		// elapsed.
		yield return StartCoroutine ("FadeInEndingImage", 1f);

		yield return StartCoroutine ("EndingTalk");

		yield return StartCoroutine ("FadeOutBG", 1f);

		yield return StartCoroutine ("FadeInFin", 2f);

		yield return StartCoroutine ("FadeInText", 1f);

		_goInfinityButton.SetActive (true);
	}

	IEnumerator FadeInEndingImage (float time)
	{
		StartCoroutine (UtilFuncs.ImageFadeTo (_whiteBG2, 1, 1f));
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (UtilFuncs.ImageFadeTo (_endingImage, 1, time));
		// With time 1 this step lasts 1.5 + 1 + 2 = 4.5 seconds.
		yield return new WaitForSeconds (time + 2);
	}

	IEnumerator EndingTalk ()
	{
		// Needs at least four entries in _endingText; each line starts fading in 2.5 seconds after
		// the one before it.
		StartCoroutine (UtilFuncs.TextFadeTo (_endingText [0], 1, 0.5f));
		StartCoroutine (UtilFuncs.RectTransformMoveFromLocal (_endingText [0].rectTransform, new Vector2 (-75f, 0), 1f, null));
		yield return new WaitForSeconds (2.5f);

		StartCoroutine (UtilFuncs.TextFadeTo (_endingText [1], 1, 0.5f));
		StartCoroutine (UtilFuncs.RectTransformMoveToLocal (_endingText [1].rectTransform, new Vector2 (0, -(_endingText [0].rectTransform.rect.height + 25)), 1f, null));
		yield return new WaitForSeconds (2.5f);

		StartCoroutine (UtilFuncs.TextFadeTo (_endingText [2], 1, 0.5f));
		StartCoroutine (UtilFuncs.RectTransformMoveToLocal (_endingText [2].rectTransform, new Vector2 (0, -(_endingText [1].rectTransform.rect.height + 25)), 1f, null));
		yield return new WaitForSeconds (2.5f);

		StartCoroutine (UtilFuncs.TextFadeTo (_endingText [3], 1, 0.5f));
		StartCoroutine (UtilFuncs.RectTransformMoveToLocal (_endingText [3].rectTransform, new Vector2 (0, -(_endingText [2].rectTransform.rect.height + 25)), 1f, null));
		yield return new WaitForSeconds (4f);

		StartCoroutine (UtilFuncs.ImageFadeTo (_endingImage2, 1, 1f));
		yield return new WaitForSeconds (3f);
	}

	IEnumerator FadeOutBG (float time)
	{
		StartCoroutine (UtilFuncs.ImageFadeTo (_endingBlack, 0.8f, time));
		yield return new WaitForSeconds (time + .3f);
	}

	IEnumerator FadeInFin (float time)
	{
		StartCoroutine (UtilFuncs.ImageFadeTo (_endingFin, 1, time));
		yield return new WaitForSeconds (time + 1.5f);
	}

	IEnumerator FadeInText (float time)
	{
		StartCoroutine (UtilFuncs.TextFadeTo (_endingInfinityHelp, 1, time));
		yield return new WaitForSeconds (time + 1f);
	}

	public void GoInfinityMode ()
	{
		Application.LoadLevelAsync (2);
	}

	IEnumerator CameraZoomIn ()
	{
		float startTime = Time.time;
		while (true) {

			// The zoom lasts two seconds: at 1 second fade is 0.5, which gives y -0.25 and size
			// 2.9.
			float fade = (Time.time - startTime) / 2;

			float newY = Mathf.Lerp (0f, -0.5f, fade);
			_camera.transform.localPosition = new Vector3 (_camera.transform.localPosition.x, newY, -10);

			float newSize = Mathf.Lerp (3.6f, 2.2f, fade);
			_camera.orthographicSize = newSize;

			// Mathf.Lerp clamps fade to 1, so the last frame sets exactly y -0.5 and size 2.2
			// before the loop ends.
			if (fade >= 1)
				break;

			yield return new WaitForEndOfFrame();
		} 
	}
}
