/*
 * Flies this object from its current position to a target along a randomised cubic Bezier path,
 * then applies a gauge effect and hides itself. Gogo snapshots the positions, builds and thins the
 * path into _moveList and starts DrainMove. DrainMove steps through that list one point per frame,
 * holding still while the game is paused. When fewer than 10 points remain it hands off to a short
 * tween to the final point, whose finish callback starts DrainDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ObjectDrain : MonoBehaviour
{
	public GameObject _endObject;
	public GameObject _control1Object;
	public GameObject _control2Object;

	/// <summary>
	/// Captured in Gogo from this object and _endObject; they are the fixed ends of the curve.
	/// </summary>
	Vector3 _startPos;
	Vector3 _endPos;

	/// <summary>
	/// Jittered copies of the two control objects' positions; the path itself is built from a
	/// separate random control point.
	/// </summary>
	Vector3 _controlPos1;
	Vector3 _controlPos2;

	/// <summary>
	/// Remaining path points; DrainMove consumes them from the front, one per frame.
	/// </summary>
	List<Vector2> _moveList;
	int _moveCount;

	/// <summary>
	/// Chooses the end effect in DrainDestroy: true lowers the dark gauge by _decreaseGauge, false
	/// triggers the player attack.
	/// </summary>
	public bool _killdrain;

	public float _decreaseGauge;

	/// <summary>
	/// Reactivates the object, so an object hidden by an earlier run can be sent again.
	/// </summary>
	public void Gogo()
	{
		float randomX = Random.Range(-0.2f,0.2f);
		float randomY = Random.Range(-0.2f,0.2f);
		_startPos = gameObject.transform.position;
		_endPos = _endObject.transform.position;

		_controlPos1 = new Vector3 (_control1Object.transform.position.x+randomX, _control1Object.transform.position.y+randomY,0f);
		_controlPos2 = new Vector3 (_control2Object.transform.position.x+randomX, _control2Object.transform.position.y+randomY,0f);

		// Both Bezier handles use this point, offset from the start by x in [-1, 2.5] and y in
		// [-2, 2].
		Vector2 controlPoint = new Vector2(_startPos.x+Random.Range(-1f,2.5f), _startPos.y+Random.Range(-2f,2f));

		List<Vector2> bezierPoints;
		UtilFuncs.calcBezier(_startPos,_endPos,controlPoint,controlPoint,90,out bezierPoints);


		_moveList = new List<Vector2>();
		// Keeps every third sample; if calcBezier yields 90 points, indices 0, 3, …, 87 give 30
		// steps.
		for(int i=0 ; i<bezierPoints.Count;i+=3)
		{
			_moveList.Add(bezierPoints[i]);
		}

		// Activated before starting the coroutine, because Unity cannot start coroutines on an
		// inactive GameObject.
		gameObject.SetActive(true);
		StartCoroutine("DrainMove");
	}

	IEnumerator DrainMove()
	{
		// While paused no point is removed, so the loop keeps waiting frame after frame without
		// moving.
		while (_moveList.Count != 0)
		{
			yield return new WaitForEndOfFrame();

			if (GameManager.Instance._gameState != E.GAMESTATE.PAUSED)
			{
				Vector2 pos = _moveList[0];
				gameObject.transform.position = new Vector3(pos.x, pos.y,0);
				_moveList.RemoveAt(0);
			}
			// With 30 points this breaks after 21 steps, when 9 remain; the skipped tail is
			// covered by the tween below.
			if(_moveList.Count<10)
			{
				break;
			}
		}

		CallbackDelegate onFinish = (object value) =>
			{
				StartCoroutine("DrainDestroy");
			};

		// Tweens to the last point over a random 0.1–0.25 seconds; the callback only fires once
		// the move finishes.
		StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _moveList[_moveList.Count-1], Random.Range(0.1f,0.25f), onFinish));
	}

	IEnumerator DrainDestroy()
	{
		if(_killdrain)
		{
			GameManager.Instance._darkGauge.DecreaseGauge(_decreaseGauge);
		}
		else
		{
			GameManager.Instance._darkGauge.PlayerAttack();
		}
		// Waits one zero-length yield, so hiding happens on a later frame than the gauge call.
		yield return new WaitForSeconds(0f);
		gameObject.SetActive(false);
	}
}
