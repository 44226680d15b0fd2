using UnityEngine;

// 저스트 가드 연속 성공 표시. 성공한 횟수만큼 표시를 켠다. (3 번째는 슈퍼 카운터)
public class CounterSuccessManager : MonoBehaviour
{
	public GameObject[] _countObjects;

	public void CountChanged(int count)
	{
		for (int i = 0; i < _countObjects.Length; ++i)
		{
			_countObjects[i].SetActive(i < count);
		}
	}
}
