using UnityEngine;
using System.Collections;

// 서버 데이터 요청. 받은 WWW 를 _OnHttpRequest 로 넘긴다. (부트 씬 0, 씬이 바뀌어도 남는다)
public class WWWManager : MonoBehaviour
{
	private static WWWManager _instance = null;
	public static WWWManager Instance { get { return _instance; } }

	public delegate void OnHttpRequest(WWW www);
	public event OnHttpRequest _OnHttpRequest;

	//요청을 보낼 서버 주소. 주소의 경로(/Web/Devil/...)는 그대로 두고 서버만 바꾼다. (기본: 이 컴퓨터)
	public string _server = "http://127.0.0.1";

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
		WWW www = new WWW(_server + new System.Uri(url).PathAndQuery);
		yield return www;

		if (_OnHttpRequest != null)
			_OnHttpRequest(www);
	}
}
