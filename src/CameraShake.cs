using UnityEngine;

// 카메라 흔들기. shake(남은 시간) 동안 shakeAmount 만큼 원래 자리 주변으로 흔들고 제자리로 돌린다.
// 보스 연출 중(줌인)에는 bossShake 로 bossZoominOriginalPos 주변을 흔든다.
public class CameraShake : MonoBehaviour
{
	public float shake;
	public float shakeAmount;
	public float bossShake;
	public float bossShakeAmount;

	// 사망 줌인 중 흔들기 : 원래 자리가 아니라 줌인된 자리에서 흔든다.
	public bool deadZoomInShake;
	// 결과창 : 흔들기를 멈추고 원래 자리로
	public bool _gameOver;

	public Vector3 bossZoominOriginalPos;

	private Vector3 _originalPos;
	private Vector3 _shakePos;
	private bool _isShaking;

	void Awake()
	{
		_originalPos = transform.localPosition;
	}

	void Update()
	{
		if (_gameOver)
		{
			shake = 0;
			bossShake = 0;
			transform.localPosition = _originalPos;
			return;
		}

		if (shake > 0)
		{
			if (!_isShaking)
			{
				_isShaking = true;
				_shakePos = deadZoomInShake ? transform.localPosition : _originalPos;
			}

			transform.localPosition = _shakePos + (Vector3)(Random.insideUnitCircle * shakeAmount);
			shake -= Time.deltaTime;

			if (shake <= 0)
			{
				shake = 0;
				_isShaking = false;
				transform.localPosition = _shakePos;
			}
		}

		if (bossShake > 0)
		{
			transform.localPosition = bossZoominOriginalPos + (Vector3)(Random.insideUnitCircle * bossShakeAmount);
			bossShake -= Time.deltaTime;

			if (bossShake <= 0)
			{
				bossShake = 0;
				transform.localPosition = bossZoominOriginalPos;
			}
		}
	}
}
