using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Loading screen: calls SetVolBGMSound(false), loads scene 3 asynchronously and animates "LOADING"
/// with dots until it finishes.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	public Text progressLabel;

	private void Start()
	{
		SoundManager.Instance.SetVolBGMSound(false);
		StartCoroutine(Load());
	}

	private IEnumerator Load()
	{
		AsyncOperation async = Application.LoadLevelAsync(3);
		while (!async.isDone)
		{
			// Adds 0 to 2 dots from the percentage modulo 3; e.g. progress 0.6 gives 70, so one
			// dot.
			float progress = async.progress * 100f + 10f;
			int pointCount = (int)progress % 3;
			yield return new WaitForSeconds(0.1f);
			progressLabel.text = "LOADING";
			for (int i = 0; i < pointCount; i++)
			{
				progressLabel.text = progressLabel.text + ".";
			}
			yield return null;
		}
		progressLabel.text = "COMPLTETE";
		yield return new WaitForSeconds(1f);
	}
}
