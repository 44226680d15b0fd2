/*
 * Moves an enemy dark ball along a cubic Bézier path from its position to _endObject, bending
 * through two control objects that share the same small random offset. Gogo samples the curve,
 * keeps every second point and starts DrainMove, which advances one point per frame unless the
 * game is paused. When fewer than ten points remain, it moves straight to the last point, then
 * hits the player and destroys the ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 인게임 : 영혼 포물선
/// </summary>
public class DarkballBezier : MonoBehaviour
{
    public GameObject _endObject;
    public GameObject _control1Object;
    public GameObject _control2Object;

    private Vector3 _startPos;
    private Vector3 _endPos;
    private Vector3 _controlPos1;
    private Vector3 _controlPos2;

    List<Vector2> _moveList;
    private int _moveCount;
    public float _attack;

    public void Gogo(float time)
    {
        var randomX = UnityEngine.Random.Range(-0.2f, 0.2f);
        var randomY = UnityEngine.Random.Range(-0.2f, 0.2f);

        _startPos = gameObject.transform.position;
        _endPos = _endObject.transform.position;
        _controlPos1 = new Vector3(_control1Object.transform.position.x + randomX, _control1Object.transform.position.y + randomY, 0);
        _controlPos2 = new Vector3(_control2Object.transform.position.x + randomX, _control2Object.transform.position.y + randomY, 0);

        Vector2 startMoveBezier = new Vector2(_startPos.x + UnityEngine.Random.Range(-1f, 2.5f), _startPos.y + UnityEngine.Random.Range(-2f, 2f));

        List<Vector2> bezierPoints;
        // Keeping only even indices halves the sample list; 90 samples would leave 45 steps.
        UtilFuncs.calcBezier(_startPos, _endPos, _controlPos1, _controlPos2, 90, out bezierPoints);

        _moveList = new List<Vector2>();
        for (int i = 0; i < bezierPoints.Count; i += 2)
        {
            _moveList.Add(bezierPoints[i]);
        }

        gameObject.SetActive(true);
        StartCoroutine("DrainMove");
    }

    #region
    private IEnumerator DrainMove()
    {       
        while (_moveList.Count != 0)
        {
            yield return new WaitForEndOfFrame();
            
            if (GameManager.Instance._gameState != E.GAMESTATE.PAUSED)
            {
                var pos = _moveList[0];

                gameObject.transform.position = new Vector3(pos.x, pos.y, 0);

                _moveList.RemoveAt(0);
            }

            // This check runs after each step, so the path is cut short with about nine points
            // left, and the move below covers the rest in one 0.1 to 0.25 second tween.
            if (_moveList.Count < 10)
                break;            
        }

        CallbackDelegate onFinish = new CallbackDelegate((value) => {

            StartCoroutine("DrainDestroy");

        });

        StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _moveList[_moveList.Count - 1], UnityEngine.Random.Range(0.1f, 0.25f), onFinish));
    }

    private IEnumerator DrainDestroy()
    {
        // Passes _attack to TestEnemyAttack and calls PlayerDarkballDamge before the ball is
        // destroyed.
        GameManager.Instance.TestEnemyAttack(_attack);
        GameManager.Instance.PlayerDarkballDamge();
        yield return new WaitForSeconds(0);
        Object.Destroy(gameObject);
    }
}
#endregion
