/*
 * Flashes the damage overlay images to full opacity, then fades each one to transparent over 0.3
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 인게임 : 데미지 이펙트
/// </summary>
public class DamagedScreenEffect : MonoBehaviour
{
    public Image[] _damagedEffect;

    public void Damaged()
    {
        // A new flash starts only when every image has faded fully to alpha 0, so hits that land
        // during a fade are ignored.
        bool checkComplete = true;

        for (int i = 0; i < _damagedEffect.Length; ++i)
        {
            if (_damagedEffect[i].color.a != 0)
            {
                checkComplete = false;
            }
        }

        if (checkComplete)
        {
            for (int i = 0; i < _damagedEffect.Length; ++i)
            {
                _damagedEffect[i].color = new Color(1, 1, 1, 1);
            }

            for (int i = 0; i < _damagedEffect.Length; ++i)
            {
                StartCoroutine(UtilFuncs.ImageFadeTo(_damagedEffect[i], 0f, 0.3f));
            }
        }
    }
}
