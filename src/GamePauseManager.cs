/*
 * Pause-menu handlers: going to title stops any recording, clears back-key handling, restores time
 * scale and loads scene 1, while resume calls GameManager.OnGamePause.
 */
using MacaronSDK;
using UnityEngine;
using UnityEngine.UI;

public class GamePauseManager : MonoBehaviour
{
	public void OnGameGoTitle()
	{
		if (EveryplayManager.Instance.IsRecording())
		{
			EveryplayManager.Instance.StopRecording();
		}
		PopupManager.Instance._backKeyDefaultState = false;
		GameManager.Instance.DeleteBackKetDelegate();
		Time.timeScale = 1f;
		Application.LoadLevel(1);
	}

	public void OnGameResume()
	{
		GameManager.Instance.OnGamePause();
	}
}
