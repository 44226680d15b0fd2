/*
 * Runs the in-game darkness gauge. Its value, _currentCP, grows each frame by the stage's
 * per-second rate and rises further with damage; attacks, kills and fixed decreases lower it. The
 * GaugeUpdate coroutine shows _currentCP/100 as the bar fill, moves the aura marker along the bar,
 * raises the warning from 70% and ends the game with a timeout at 100%. Start reads the first
 * stage's rates and starts the loop; OnEnable restarts the loop after OnDisable has stopped it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 인게임 : 어둠 게이지
/// </summary>
public class DarkGauge : MonoBehaviour
{
    private float _maxCP = 0;
    private float _secondCP = 0;
    private float _attackCP = 0;
    private float _currentCP = 0;
    private bool _isPlay = false;

    public Image _darkGauge;

    public ParticleSystem _uiAura;
    public GameObject _uiAuraObject;

    public GameObject _uiEyeBeam;

    private float _auraStartPos;
    private float _gaugeWidth;

    /// <summary>
    /// Fraction taken off the stage's natural rate: 0 uses the rate as it is, and 0.2 would keep
    /// 80% of _secondCP.
    /// </summary>
    private float secondCPDecrease = 0.0f; // 어둠게이지 자연회복 속도 변경

    void Start()
    {
        _maxCP = DataManager.Instance._playerData._hp;
        SetGaugeInfo(DataManager.Instance._stageData[0]);

        _isPlay = true;
        StartCoroutine(GaugeUpdate());
        _darkGauge.fillAmount = 0;

        _uiAura.Stop();
        _uiAuraObject.SetActive(false);
        _uiEyeBeam.SetActive(false);

        _auraStartPos = _uiAuraObject.transform.position.x;
        _gaugeWidth = _darkGauge.sprite.bounds.size.x;

    }

    public void SetGaugeInfo(StageData stageData)
    {
        _secondCP = stageData._secondCP * (1.0f - secondCPDecrease);
        _attackCP = stageData._attackCP;
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, while _isPlay is still false, so only Start
    /// launches the loop.
    /// </summary>
    void OnEnable()
    {
        if (_isPlay)
            StartCoroutine(GaugeUpdate());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator GaugeUpdate()
    {
        while (_isPlay)
        {
            if (GameManager.Instance._gameState == E.GAMESTATE.PLAY)
            {
                _currentCP += _secondCP * Time.deltaTime;
                // Values pushed below zero by attacks and kills are clamped back to 0 here, once
                // per frame.
                if (_currentCP < 0)
                    _currentCP = 0;

                // The gauge runs from 0 to 100: a _currentCP of 70 fills 0.7 of the bar.
                _darkGauge.fillAmount = _currentCP * 0.01f;

                if (_darkGauge.fillAmount < 1)
                {
                    if (!_uiAuraObject.activeSelf)
                    {
                        _uiAura.Play();
                        _uiAuraObject.SetActive(true);

                        _uiEyeBeam.SetActive(true);
                    }
                    // The marker follows the fill edge leftward: with start x 5, width 4 and fill
                    // 0.25, it moves to 5 - 1 = 4.
                    _uiAuraObject.transform.position = new Vector2(_auraStartPos - (_gaugeWidth * _darkGauge.fillAmount), _uiAuraObject.transform.position.y);

                    if (_darkGauge.fillAmount >= 0.7f)
                    {
                        if (_darkGauge.fillAmount >= 1)
                        {
                            GameManager.Instance.GaugeWarning(false);
                        }
                        GameManager.Instance.GaugeWarning(true);
                    }
                    else
                    {
                        GameManager.Instance.GaugeWarning(false);
                    }
                }
                else
                {
                    if (_uiAuraObject.activeSelf)
                    {
                        _uiAura.Stop();
                        _uiAuraObject.SetActive(false);

                        _uiEyeBeam.SetActive(false);
                    }

                    // Clearing _isPlay before GameTimeOut ends the loop, so the timeout fires
                    // once.
                    _isPlay = false;
                    GameManager.Instance.GameTimeOut();
                }
            }
            else
            {
                // Outside PLAY the value stops growing and the aura is hidden; it reappears on the
                // next PLAY frame below full.
                if (_uiAuraObject.activeSelf)
                {
                    _uiAura.Stop();
                    _uiAuraObject.SetActive(false);

                    _uiEyeBeam.SetActive(false);
                }
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public void PlayerDamaged(float damage)
    {
        if (GameManager.Instance._gameState != E.GAMESTATE.PLAY)
            return;

        // Damage counts only in PLAY, and a damage of zero is ignored.
        if (!Mathf.Approximately(damage, 0f))
        {
            _currentCP += damage;
        }
    }

    public void DecreaseGaugeBeforeBoss()
    {
        _currentCP -= 0.15f;
    }

    public void DecreaseGauge(float amount = 0.3f)
    {
        _currentCP -= amount;
    }

    public void PlayerAttack()
    {
        // Unlike damage, attacks and kills also lower the gauge while the player is jumping.
        if (GameManager.Instance._gameState != E.GAMESTATE.PLAY && GameManager.Instance._gameState != E.GAMESTATE.JUMP)
            return;

        _currentCP -= _attackCP;
    }

    public void PlayerKill(float killCP)
    {
        if (GameManager.Instance._gameState != E.GAMESTATE.PLAY && GameManager.Instance._gameState != E.GAMESTATE.JUMP)
            return;

        _currentCP -= killCP;
    }

}
