/*
 * Flies a collected soul to the _goal object. Gogo waits 1.5 seconds, moves the soul there over a
 * random 0.1 to 0.25 seconds, then adds _amount to the game's coins and deactivates the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 인게임 : 회수된 영혼 처리
/// </summary>
public class CoinDrain : MonoBehaviour
{
    public GameObject _goal;

    public int _amount = 1;

    public void Gogo()
    {
        StartCoroutine("Drain");
    }

    IEnumerator Drain()
    {       

        yield return new WaitForSeconds(1.5f);

        CallbackDelegate onFinish = new CallbackDelegate((value) => {

            GameManager.Instance.IncreaseGameCoin(_amount);
            gameObject.SetActive(false);            
        });

        StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, new Vector2(_goal.transform.position.x, _goal.transform.position.y), UnityEngine.Random.Range(0.1f, 0.25f), onFinish));
    }
}
