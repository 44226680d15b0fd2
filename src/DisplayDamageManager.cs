/*
 * Shows floating damage numbers, miss markers and block markers by reusing fixed pools of scene
 * objects round-robin. Awake caches each object's Text and Animator into lists whose indices match
 * the arrays. Each Display method advances its own cursor, restarts that animator, moves the
 * object to the hit's x at height 0.5 and fires a trigger.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DisplayDamageManager : MonoBehaviour
{
	public GameObject[] _displayDmg;		// 실제 표시될 대미지
	public GameObject[] _displayMiss;		// 회피 시 표시될 표시
	public GameObject[] _displayBlock;		// 방어 시 표시될 표시
	
	public List<Text> _displayDmgText = new List<Text>();
	public List<Animator> _animator = new List<Animator>();
	public List<Animator> _missAnimator = new List<Animator>();
	public List<Animator> _blockAnimator = new List<Animator>();
	
	private int _order;
	private int _missOrder;
	private int _blockOrder;

	private void Awake ()
	{
		for ( int i = 0; i < _displayDmg.Length; i++ )
		{
			_displayDmgText.Add ( _displayDmg[i].GetComponentInChildren<Text>() );
			// The Animator is searched under the Text, not under the pooled root object.
			_animator.Add ( _displayDmgText[i].GetComponentInChildren<Animator>() );
		}

		for ( int i = 0; i < _displayBlock.Length; i++ )
		{
			_blockAnimator.Add ( _displayBlock[i].GetComponentInChildren<Animator>() );
		}

		for ( int i = 0; i < _displayMiss.Length; i++ )
		{
			_missAnimator.Add ( _displayMiss[i].GetComponentInChildren<Animator>() );
		}
	}

	public void DisplayBlock ( Vector2 pos )
	{
		// The cursor is pre-incremented, so with 3 objects the order is 1, 2, 0, 1 and index 0 is
		// used only after wrapping.
		if ( ++_blockOrder >= _displayBlock.Length ) _blockOrder = 0;

		// Rebind restarts a reused popup that may still be animating.
		_blockAnimator[_blockOrder].Rebind ();

		_displayBlock[_blockOrder].transform.position = new Vector2 ( pos.x, 0.5f );
		_blockAnimator[_blockOrder].SetTrigger ( "Block" );
	}

	public void DisplayMiss ( Vector2 pos )
	{
		if ( ++_missOrder >= _displayMiss.Length ) _missOrder = 0;

		_missAnimator[_missOrder].Rebind ();

		_displayMiss[_missOrder].transform.position = new Vector2 ( pos.x, 0.5f );
		_missAnimator[_missOrder].SetTrigger ( "Miss" ); 
	}

	public void DisplayDmg ( int damage, bool playerDamage, Vector2 pos, bool isCritical = false )
	{
		if ( ++_order >= _displayDmg.Length )
			_order = 0;

		_animator[_order].Rebind ();
		_displayDmgText[_order].text = string.Format ( "{0}", damage );
		_displayDmg[_order].transform.position = new Vector2 ( pos.x, 0.5f );

		// Player damage always uses "Damaged"; isCritical only matters otherwise.
		if ( playerDamage )
		{
			_animator[_order].SetTrigger ( "Damaged" );
		}
		else
		{
			if ( isCritical )
				_animator[_order].SetTrigger ( "Critical" );			// 치명타 시 표시
			else
				_animator[_order].SetTrigger ( "Damage" );
		}
	}
}
