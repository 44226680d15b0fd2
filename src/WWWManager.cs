using UnityEngine;
using System.Collections;

// 서버 데이터 요청. 받은 WWW 를 _OnHttpRequest 로 넘긴다. (부트 씬 0, 씬이 바뀌어도 남는다)
public class WWWManager : MonoBehaviour
{
	private static WWWManager _instance = null;
	public static WWWManager Instance { get { return _instance; } }

	public delegate void OnHttpRequest(WWW www);
	public event OnHttpRequest _OnHttpRequest;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}

	public IEnumerator RequestURL(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		if (_OnHttpRequest != null)
			_OnHttpRequest(www);
	}
}
