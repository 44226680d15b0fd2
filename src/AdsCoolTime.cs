using UnityEngine;
using UnityEngine.UI;

// 결과 화면: 다음 광고까지 남은 시간 표시 (AdsTimer.OnAdsTimerRunDelegate)
public class AdsCoolTime : MonoBehaviour
{
	public Text _timeText;

	public void TimerRun(int minute, int second)
	{
		_timeText.text = string.Format("{0}:{1:00}", minute, second);
	}
}
