/*
 * Drives the sky and the stage look: a single instance scrolls the sky object left every frame and
 * snaps it back after a fixed distance. ImageChange picks a stage index, from the argument or from
 * the current game wave, and uses it for the rain sound, the front sky, the sky and background
 * sprites and the effect object shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Groups per-layer sprite arrays for one stage so they can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class StageBackground
{
    public Sprite[] _lv1Sprite;
    public Sprite[] _lv2Sprite;
    public Sprite[] _tileSprite;
    public Sprite[] _lv3Sprite;
    public Sprite[] _lv4Sprite;
    public Sprite[] _lv5Sprite;
    public Sprite[] _lv6Sprite;
    public Sprite[] _lv7Sprite;
    public Sprite[] _sky;
}

public class BackgroundChanger : MonoBehaviour
{
    public Sprite[] _useSkyImgs;
    public Sprite[] _useBackgroundImgs;
    public SpriteRenderer[] _sky;
    public SpriteRenderer _skyBackground;
    public GameObject[] _bgEffect;
    public GameObject _frontSky;
    public GameObject _skyObj;
    public float _speed = 0.8f;

    static private BackgroundChanger _instance = null;
    static public BackgroundChanger Instance { get { return _instance; } }

    /// <summary>
    /// Keeps the first instance as Instance and destroys any later GameObject that carries this
    /// component.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        StartCoroutine("SkyMover");
    }

    /// <summary>
    /// Runs forever once started, moving the sky after each frame's rendering by a speed scaled by
    /// frame time.
    /// </summary>
    IEnumerator SkyMover()
    {
        float moveX = 0f;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            Vector3 pos = _skyObj.transform.localPosition;
            // With _speed 0.8 and a frame time of 0.02 seconds, the sky moves 0.016 units left.
            float delta = -_speed * Time.deltaTime;
            moveX += delta;
            _skyObj.transform.localPosition = new Vector3(pos.x + delta, pos.y, pos.z);
            if (moveX <= -31.09f)
            {
                // Shifts the sky right by the total distance travelled, measured from the position
                // held before this frame's move, and resets the counter so the loop repeats.
                _skyObj.transform.localPosition = new Vector3(pos.x + -moveX, pos.y, pos.z);
                moveX = 0f;
            }
        }
    }

    public void ImageChange(int stage = -1)
    {
        // A value of -1 means the stage comes from the game wave: wave 0 stays 0, the last
        // stage-split index becomes 4, and any other wave cycles through 0 to 3; for example, wave
        // 6 gives 2 and plays rain.
        if (stage == -1)
        {
            stage = GameManager.Instance._gameWave;
            if (stage > 0)
            {
                if (stage != DataManager.Instance._stageSplit.Count - 1)
                {
                    stage %= 4;
                }
                else
                {
                    stage = 4;
                }
            }
        }


        if (stage == 2)
        {
            SoundManager.Instance.PlayBGMSFXSound("SFX_rain");
        }
        else
        {
            SoundManager.Instance.StopBGMSFXSound();
        }
        if (stage == 4)
        {
            _frontSky.SetActive(true);
        }
        else
        {
            _frontSky.SetActive(false);
        }

        // The stage indexes both sprite arrays directly, so each needs at least stage plus one
        // entries.
        for (int i = 0; i < _sky.Length; i++)
        {
            _sky[i].sprite = _useSkyImgs[stage];
        }

        for (int i=0; i < _bgEffect.Length; i++)
        {
            // Only the effect whose index equals the stage is shown; if the stage is beyond the
            // array, all effects are hidden.
            if (stage == i)
            {
                _bgEffect[i].SetActive(true);
            }
            else
            {
                _bgEffect[i].SetActive(false);
            }
        }

        _skyBackground.sprite = _useBackgroundImgs[stage];
    }
}
