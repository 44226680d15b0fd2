/*
 * Relays animation events from the player's clips to the UnitPlayer in _player. Several of them
 * also play a sound effect, and the skill shot adds an achievement count, at the frame where the
 * action happens.
 */
using UnityEngine;
/// <summary>
/// Player animation event.
/// </summary>
public class PlayerAnimationEvent : MonoBehaviour {
	public UnitPlayer _player;

	public void EventAttackActive( string arm )        {
        // The gunshot sound plays first, and then the event's arm string goes to the player
        // unchanged.
        SoundManager.Instance.PlaySFXSound("SFX_GunShot1");
		_player.EventAttackActive( arm );
    }

    public void EventUnitSpecialAttackActive()
    {

        // Each time the skill-shot frame is reached, this counts one SKILLSHOT toward the
        // achievement, before the sound and the player's own handling.
        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.SKILLSHOT, 1);
        SoundManager.Instance.PlaySFXSound("SFX_SkillShotFire");
        _player.EventUnitSpecialAttackActive();
    }

    public void EventTimeOutDeadAnimFinish() { _player.EventTimeOutDeadAnimFinish(); }

	public void EventCanChangeState()                              { _player.EventCanChangeState(); }
	/// <summary>
	/// The default lets a clip event or a caller leave out the key.
	/// </summary>
	public void EventChangeState( string key = "" )                { _player.EventChangeState( key ); }

	public void EventDeadEffect() {_player.DeadEffect();}

	// Swap weapons.
	public void EventSwapToNormalWeapon() { _player.EventSwapToNormalWeapon(); }
	public void EventSwapToSkillWeapon() {
        SoundManager.Instance.PlaySFXSound("SFX_SkillShotDraw");
        _player.EventSwapToSkillWeapon();
    }

	public void EventPlayerJumping() { _player.EventPlayerJumping(); }
	public void EventPlayerLanding() { _player.EventPlayerLanding(); }
	public void EventPlayerLandingEffect() { _player.EventShowLandingEffect(); }

	public void EventSkipGunEffet()	{ _player.EventSkipGunEffet();	}
	/// <summary>
	/// Ends the skip action through GameManager rather than through the player.
	/// </summary>
	public void EventSkipActionEnd()        {        GameManager.Instance.SkipActionEndFlag(); }
}
