using UnityEngine;
using UnityEngine.UI;

// 인게임 말풍선. 대사 데이터(TalkData)는 텍스트 키이므로 현재 언어로 바꿔 보여준다.
public class TextBoxManager : MonoBehaviour
{
	public Text _text;

	public void InitTextBox(string key)
	{
		_text.text = LocalTextData.GetLocalText(key, DataManager.Instance._languageKey);
		gameObject.SetActive(true);
	}
}
