using UnityEngine;
using UnityEngine.UI;

// 결과 화면: 처치 수(점수) 표시
public class ScoreResultManager : MonoBehaviour
{
	public Text _killCountText;

	public void DisplayKillCount(int count)
	{
		_killCountText.text = count.ToString();
	}
}
