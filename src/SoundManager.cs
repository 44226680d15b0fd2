using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 배경음(BGM), 효과음(SFX), 배경 효과음(BGMSFX: 비, 천둥) 재생. (부트 씬 0, 씬이 바뀌어도 남는다)
// 클립은 키 이름으로 찾는다. 소리 파일은 없으므로 처음 찾을 때 그 이름의 빈 클립을 만들어 둔다.
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance = null;
	public static SoundManager Instance { get { return _instance; } }

	public AudioSource _BGM_Source;
	public AudioSource _SFX_Source;
	public AudioSource _BGMSFX_Source;

	private Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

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

	// 저장된 볼륨으로 맞춘다 (DataManager.Start 에서 데이터 로딩 후)
	public IEnumerator Init()
	{
		_BGM_Source.volume = DataManager.Instance.BGMVolume;
		_SFX_Source.volume = DataManager.Instance.SFXVolume;
		_BGMSFX_Source.volume = DataManager.Instance.SFXVolume;
		yield break;
	}

	AudioClip GetClip(string key)
	{
		AudioClip clip;
		if (!_clips.TryGetValue(key, out clip))
		{
			clip = new AudioClip();
			clip.name = key;
			_clips.Add(key, clip);
		}
		return clip;
	}

	// 반복 재생. 같은 곡이 이미 나오고 있으면 처음부터 다시 틀지 않는다.
	public void PlayBGMSound(string key)
	{
		AudioClip clip = GetClip(key);
		if (_BGM_Source.clip == clip && _BGM_Source.isPlaying)
			return;
		_BGM_Source.loop = true;
		_BGM_Source.clip = clip;
		_BGM_Source.Play();
	}

	// 한 번만 재생 (게임오버)
	public void PlayBGMSoundOnce(string key)
	{
		_BGM_Source.loop = false;
		_BGM_Source.clip = GetClip(key);
		_BGM_Source.Play();
	}

	public void PlaySFXSound(string key)
	{
		_SFX_Source.clip = GetClip(key);
		_SFX_Source.Play();
	}

	// 반복 재생 (비, 천둥)
	public void PlayBGMSFXSound(string key)
	{
		_BGMSFX_Source.loop = true;
		_BGMSFX_Source.clip = GetClip(key);
		_BGMSFX_Source.Play();
	}

	public void StopBGMSFXSound()
	{
		_BGMSFX_Source.Stop();
	}

	// 가드 소리(SFX_GuardOn)가 나오고 있으면 끈다
	public void StopGuardSound()
	{
		if (_SFX_Source.clip == GetClip("SFX_GuardOn"))
			_SFX_Source.Stop();
	}

	// false 는 음소거, true 는 저장된 볼륨으로 되돌린다
	public void SetVolBGMSound(bool state)
	{
		_BGM_Source.volume = state ? DataManager.Instance.BGMVolume : 0f;
	}

	public void SetVolBGMSound(float volume)
	{
		_BGM_Source.volume = volume;
	}

	public float GetVolBGMSound()
	{
		return _BGM_Source.volume;
	}
}
