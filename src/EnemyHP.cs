using UnityEngine;
using UnityEngine.UI;

// 적 머리 위 체력바. _amount(0~1) 를 게이지 이미지 채움으로 보여준다.
public class EnemyHP : MonoBehaviour
{
	public float _amount = 1;
	public Image _gauge;

	void Update()
	{
		_gauge.fillAmount = _amount;
	}
}
