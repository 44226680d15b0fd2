using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

// 클라우드 저장(saved games): 저장 테이블 묶음(DataClass)을 올리고 내려받는다. (부트 씬 0, 씬이 바뀌어도 남는다)
public class CloudSaveManager : MonoBehaviour
{
	private const string SAVE_NAME = "DevilEaterSave";

	private static CloudSaveManager _instance;
	public static CloudSaveManager Instance
	{
		get { return _instance; }
	}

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

	//저장 목록 화면을 띄운다. (부르는 곳은 보기만 하므로 onSelected, isSave 는 쓰지 않는다)
	public void ShowSaveSystemUI(ILocalUser user, Action<DataClass> onSelected, bool isSave)
	{
		CloudSaveService.ShowSavedGamesUI();
	}

	//저장된 묶음을 넘겨준다. 저장된 것이 없으면 null.
	public void LoadSavedGame(Action<DataClass> onLoaded)
	{
		CloudSaveService.Load(SAVE_NAME, delegate (byte[] bytes)
		{
			onLoaded(bytes == null ? null : DataClass.FromBytes(bytes));
		});
	}

	//지금 저장 테이블을 올리고, 올린 묶음을 넘겨준다.
	public void SaveGame(Action<DataClass> onSaved)
	{
		DataClass bundle = DataClass.FromGLManager();
		CloudSaveService.Save(SAVE_NAME, bundle.ToBytes(), delegate
		{
			onSaved(bundle);
		});
	}
}
