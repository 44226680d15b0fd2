using UnityEngine;

// 배경 레이어(BGController)에 놓인 오브젝트 하나. 스테이지 그림을 받아 그 크기를 기억한다.
public class BGObject : MonoBehaviour
{
	public Vector2 _imgSize;

	public void InitObject(Sprite sprite)
	{
		GetComponent<SpriteRenderer>().sprite = sprite;
		_imgSize = sprite.bounds.size;
	}
}
