/*
 * Relays animation events from a boss's animation clips to the EnemyBoss in _bossEnemy, so
 * keyframes in the clips trigger the boss's appear, attack and death steps and switch its state
 * flags. Most methods forward to the boss method of the same or a similar name, passing any
 * argument on unchanged. The state methods turn an int flag into a bool property. A few methods
 * call the SoundManager, GameManager and BackgroundChanger singletons directly instead of the
 * boss. Unity matches clip events to these methods by name, so renaming one breaks every clip
 * event that refers to it.
 */
using UnityEngine;

/// <summary>
/// Enemy boss animation event.
/// </summary>
public class EnemyBossAnimationEvent : MonoBehaviour {
	/// <summary>
	/// Must be assigned before any clip event fires, because every forwarding method calls into it
	/// without a null check and an unset reference throws at that frame.
	/// </summary>
	public EnemyBoss _bossEnemy;

	public void EventReadyToNextAttack()  {         _bossEnemy.EventReadyToNextAttack();    }
	public void EventAppearStart()        {         _bossEnemy.EventAppearStart();  }
	public void EventAppearZoomIn()       {         _bossEnemy.EventAppearZoomIn(); }
	public void EventAppearZoomOut()      {         _bossEnemy.EventAppearZoomOut();    }
	public void EventLastBossAppearZoomIn() {       _bossEnemy.EventLastBossAppearZoomIn(); }
	public void EventLastBossAppearZoomOut()       {    _bossEnemy.EventLastBossAppearZoomOut(); }
	public void EventDeadZoomIn()         {         _bossEnemy.EventDeadZoomIn();   }
	public void EventDeadZoomOut()        {         _bossEnemy.EventDeadZoomOut();  }
	public void EventAppearEnd()          {         _bossEnemy.EventAppearEnd();    }
	public void EventBossDead()           {         _bossEnemy.EventBossDead(); }
	public void EvnetLastBossDead()       {         _bossEnemy.EventLastBossDead(); }

	//Boss1.
	public void EventBoss1Attack1()         {     _bossEnemy.EventBoss1Attack(); }
	//Boss2.
	public void EventBoss2Attack1Start()    {     _bossEnemy.EventBoss2Attack1Start();    }
	public void EventBoss2Attack2Start()    {     _bossEnemy.EventBoss2Attack2Start();    }
	public void EventBoss2Attack3Start()    {     _bossEnemy.EventBoss2Attack3Start();    }
    public void EventBoss2AttackMagicSquare1Start()     {     _bossEnemy.EventBoss2AttackMagicSquare1Start();    }
    public void EventBoss2AttackMagicSquare2Start()     {     _bossEnemy.EventBoss2AttackMagicSquare2Start();    }
    public void EventBoss2AttackMagicSquare3Start()     {     _bossEnemy.EventBoss2AttackMagicSquare3Start();    }
	public void EventBoss2AttackMagicSquareEnd()     {     _bossEnemy.EventBoss2AttackMagicSquareEnd();    }

	/// <summary>
	/// The int is the animation event's int parameter, passed through as it is; the boss method
	/// decides what the number means.
	/// </summary>
	public void EventBoss2Attack(int n)     {     _bossEnemy.EventBoss2Attack(n); }
	/// <summary>
	/// Same pass-through of the event's int as EventBoss2Attack, sent to the boss's
	/// EventBoss2Attack3.
	/// </summary>
	public void EventBoss2Attack3(int n)     {     _bossEnemy.EventBoss2Attack3(n); }

	public void EventBoss2AttackEnd()       {		_bossEnemy.EventBoss2AttackEnd();   }

	//Boss3
	public void EventBoss3Attack1()             {     _bossEnemy.EventBoss3Attack1(); }
	/// <summary>
	/// Passes the event's int through unchanged, like the Boss2 attack events.
	/// </summary>
	public void EventBoss3Attack(int n)         {     _bossEnemy.EventBoss3Attack(n); }
	public void EventBoss3AttackBomb()          {     _bossEnemy.EventBoss3AttackBomb(); }
	public void EventBoss3AttackBomb1End()      {     _bossEnemy.EventBoss3AttackBomb1End(); }
	public void EventBoss3AttackBomb2End()      {     _bossEnemy.EventBoss3AttackBomb2End(); }
	public void EventBoss3AttackBombEnd()       {     _bossEnemy.EventBoss3AttackBombEnd(); }
	//Boss4
	public void EventBoss4Fireball( int n )     {     _bossEnemy.EventBoss4Fireball( n ); }
	public void EventBoss4FireBezierball() { _bossEnemy.EventBoss4BezierFireball(); }
	public void EventBoss4Attack1()     {     _bossEnemy.EventBoss4Attack1(); }
	public void EventBoss4Attack2()     {     _bossEnemy.EventBoss4Attack2(); }
	public void EventBoss4Attack3()     {     _bossEnemy.EventBoss4Attack3(); }
	public void EventBoss4Attack3Effect()   {     _bossEnemy.EventBoss4Attack3Effect(); }
	public void EventBoss4Attack4Effect()   {     _bossEnemy.EventBoss4Attack4Effect(); }
	public void EventBoss4Attack4()     {     _bossEnemy.EventBoss4Attack4(); }

	//Lastboss
	public void EventLastBossAttack1()      {     _bossEnemy.EventLastBossAttack1(); }
	public void EventLastBossAttack2()      {     _bossEnemy.EventLastBossAttack2(); }
	public void EventLastBossAttack3()      {     _bossEnemy.EventLastBossAttack3(); }
	public void EventLastBossAttack4PreMotion()      {   _bossEnemy.EventLastBossAttack4PreMotion(); }
	public void EventLastBossAttack4()      {     _bossEnemy.EventLastBossAttack4(); }
	/// <summary>
	/// The string is the animation event's string parameter, handed to the boss unchanged.
	/// </summary>
	public void EventLastBossAttack5(string groundEffect)      { _bossEnemy.EventLastBossAttack5(groundEffect); }
	/// <summary>
	/// Passes the event's string parameter through, as EventLastBossAttack5 does.
	/// </summary>
	public void EventLastBossAttack6(string groundEffect)      {    _bossEnemy.EventLastBossAttack6(groundEffect); }
	public void EventLastBossAttack7()      {     _bossEnemy.EventLastBossAttack7();}
	public void EventLastBossAttack7Effect() { _bossEnemy.EventLastBossAttack7Effect(); }
	public void EventLastBossAttack7EffectEnd() { _bossEnemy.EventLastBossAttack7EffectEnd(); }
	public void EventLastBossLazerOff() { _bossEnemy.EventLastBossLazerOff(); }

	/// <summary>
	/// Animation events can't carry a bool, so the flag comes in as an int. 0 clears IsMiss and any
	/// other value, for example 1 or -1, sets it.
	/// </summary>
	public void EventBossStateMiss(int flag)      {
		_bossEnemy.IsMiss = (flag == 0) ? false : true;
	}

	public void EventBossStateIgnore(int flag)    {
	}

	/// <summary>
	/// Uses the same int-to-bool rule as EventBossStateMiss, applied to IsFly, so 0 clears it and
	/// any nonzero value sets it.
	/// </summary>
	public void EventBossStateFly(int flag)       {
		_bossEnemy.IsFly = (flag == 0) ? false : true;
	}

	/// <summary>
	/// Uses the same int-to-bool rule, applied to IsSecret.
	/// </summary>
	public void EventBossStateSecret(int flag)    {
		_bossEnemy.IsSecret = (flag == 0) ? false : true;
	}

	/// <summary>
	/// Uses the same int-to-bool rule, applied to IsSpiritGaurd.
	/// </summary>
	public void EventBossStateSpiritGaurd(int flag) { _bossEnemy.IsSpiritGaurd = (flag == 0) ? false : true;       }

    /// <summary>
    /// Uses the same int-to-bool rule, applied to IsHellFireGaurd.
    /// </summary>
    public void EventBossStateHellFireGaurd(int flag) { _bossEnemy.IsHellFireGaurd = (flag == 0) ? false : true; }

	// Boss3.
	public void EventBoss3AppearStart() { _bossEnemy.EventBoss3AppearStart(); }
	public void EventBoss3AppearEnd() { _bossEnemy.EventBoss3AppearEnd(); }
	public void EventBoss3AuraStart() { _bossEnemy.EventBoss3AuraStart(); }
	public void EventBoss3DeadStart() { _bossEnemy.EventBoss3DeadStart(); }
	public void EventBoss3DeadEffect() { _bossEnemy.EventBoss3DeadEffect(); }

	// Boss4.
	public void EventBoss4AppearParticleStart() { _bossEnemy.EventBoss4AppearParticleStart(); }
	public void EventBoss4WakeUpHandSound() { _bossEnemy.EventBoss4WakeUpHandSound(); }
	public void EventBoss4WakeUpHandSound2() { _bossEnemy.EventBoss4WakeUpHandSound2(); }
	public void EventBoss4WakeUpVoiceSound() { _bossEnemy.EventBoss4WakeUpVoiceSound(); }
	public void EventBoss4AppearGroundStart() { _bossEnemy.EventBoss4AppearGroundStart(); }
	public void EventBoss4AppearEnd() { _bossEnemy.EventBoss4AppearEnd(); }
	public void EventBoss4AppearGroundEnd() { _bossEnemy.EventBoss4AppearGroundEnd(); }
	public void EventBoss4DeadParticleEnd() { _bossEnemy.EventBoss4DeadParticleEnd(); }

	// Lastboss.
	public void EventCreateLastBoss() { _bossEnemy.EventCreateLastBoss(); }
	public void EventLastBossDeadEffect() { _bossEnemy.EventLastBossDeadEffect(); }

	// Pendant sound.
	public void EventPendantSound() {
		// Plays the sound through the SoundManager singleton only, without notifying the boss.
		SoundManager.Instance.PlaySFXSound("SFX_purify");
	}

	public void EventPendantCompleteSound() {
		SoundManager.Instance.PlaySFXSound("SFX_piece_done");
	}

	public void EventPendantAnimationEnd() {
		// The boss is notified first, and only then does GameManager start fading out the pendant
		// black background.
		_bossEnemy.EventPendantAnimationEnd();
		GameManager.Instance.FadeOutPendantBlackBG();
	}

	// 허상엘리스 등장.
	public void EventAppearStoneElise() {
		// Everything in this handler goes through singletons rather than _bossEnemy. It switches
		// the background to image index 4, fades the pendant black background, plays
		// SFX_earthquake and finally has GameManager make the stone Elise appear.
		BackgroundChanger.Instance.ImageChange(4);
		GameManager.Instance.FadeOutPendantBlackBG();

		SoundManager.Instance.PlaySFXSound("SFX_earthquake");
		GameManager.Instance.AppearStoneElise();
	}

	public void EventElisePurifySound() {
		SoundManager.Instance.PlaySFXSound("SFX_elise_purify");
	}

	public void EventShowEnding() {
		_bossEnemy.EventShowEnding();
	}

	public void EventBossNameDisplayEnd() {
		// The end of the boss-name display is reported to GameManager, not to the boss.
		GameManager.Instance.EventBossNameDisplayEnd();
	}
}
