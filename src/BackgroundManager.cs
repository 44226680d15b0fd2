using UnityEngine;

// 스테이지 배경 레이어 관리. 테마(GameManager.GetStageTheme, 0~3 / 4 마지막)가 바뀌면 레이어들의 그림을 바꾸고,
// 매 프레임 레이어들을 흘려보낸다.
public class BackgroundManager : MonoBehaviour
{
	static private BackgroundManager _instance = null;
	static public BackgroundManager Instance { get { return _instance; } }

	// 테마별 그림 묶음
	public StageBackground[] _stageBackgrounds;
	public BGController[] _bgControllers;

	private int _stageTheme = -1;

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}

	void Update()
	{
		int theme = GameManager.Instance.GetStageTheme();
		if (theme != _stageTheme)
		{
			_stageTheme = theme;
			for (int i = 0; i < _bgControllers.Length; i++)
			{
				_bgControllers[i].InitObject();
			}
		}

		for (int i = 0; i < _bgControllers.Length; i++)
		{
			_bgControllers[i].MoveObjects(Time.deltaTime);
		}
	}

	// 현재 테마에서 layerLv 레이어의, 오브젝트 이름과 같은 이름의 그림
	public Sprite GetStageSprite(int layerLv, string objName)
	{
		Sprite[] sprites = GetLayerSprites(_stageBackgrounds[_stageTheme], layerLv);
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i].name == objName)
			{
				return sprites[i];
			}
		}
		return null;
	}

	// 레이어 0 은 바닥 타일, 1~7 은 _lv1Sprite ~ _lv7Sprite
	Sprite[] GetLayerSprites(StageBackground bg, int layerLv)
	{
		switch (layerLv)
		{
			case 1: return bg._lv1Sprite;
			case 2: return bg._lv2Sprite;
			case 3: return bg._lv3Sprite;
			case 4: return bg._lv4Sprite;
			case 5: return bg._lv5Sprite;
			case 6: return bg._lv6Sprite;
			case 7: return bg._lv7Sprite;
		}
		return bg._tileSprite;
	}
}
