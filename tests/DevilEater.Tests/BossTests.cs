using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Bosses and the ending, through the host's input. A boss comes within a test's reach by stage data rows with small
/// clear scores, or by the skip map's jump over the kills before it (the game's own fast-forward); the boss's, the
/// player's and the ending's clip events are called by name, as the engine would.
public class BossTests
{
	/// A new game (tutorial done) up to the start of play; the skip map's jump goes the given kills ahead (0: no jump).
	static void StartGame(Session s, int skip)
	{
		// The jump is set only after the landing event, and it is read when the skip map closes.
		// Bosses need no tutorial, so the tutorial is marked done.
		GameRun.Start(s);
		s.Until(() => Engine.LoadedScene == 2, 100);
		UnitPlayer player = s.Find<UnitPlayer>();
		s.Until(() => player.gameObject.activeInHierarchy, 100);
		s.Frames(30);
		s.Do("PlayerAnimationEvent.EventPlayerLanding");
		DataManager.Instance._skipCount = skip; // what the skip map's jump button sets (here to any number of kills)
		s.Do("SkipMinimapController.OnClose");
		// The skip action's end event is played only after a jump. With skip 0 the map closes
		// straight into play.
		if (skip > 0)
		{
			s.Frames(100);
			s.Do("PlayerAnimationEvent.EventSkipActionEnd");
		}
		s.Until(() => GameManager.Instance._gameState == E.GAMESTATE.PLAY, 1000);
		s.Do("PlayerAnimationEvent.EventChangeState"); // the landing clip ends
	}

	/// Shoots (the attack clip's event, every 10 frames) until the boss is called, then plays its appearance clip.
	static EnemyBoss ToBoss(Session s)
	{
		EnemyManager em = s.Find<EnemyManager>();
		// Up to 2000 iterations, with a shot on every tenth one: at most 200 shots, and 1800
		// single frames between them.
		for (int i = 0; i < 2000 && !em.BossAppearFlag; i++)
			if (i % 10 == 0) s.Do("PlayerAnimationEvent.EventAttackActive left"); else s.Frames(1);
		Assert.True(em.BossAppearFlag);
		Appear(s, "EventAppearZoomIn", "EventAppearZoomOut");
		return em._bossEnemy;
	}

	/// <summary>
	/// The four appearance events are played 30 frames apart. Afterwards the game must be back in
	/// PLAY, or the boss never became hittable.
	/// </summary>
	static void Appear(Session s, string zoomIn, string zoomOut)
	{
		foreach (string e in new[] { "EventAppearStart", zoomIn, zoomOut, "EventAppearEnd" })
		{
			s.Do("EnemyBossAnimationEvent." + e);
			s.Frames(30);
		}
		Assert.Equal(E.GAMESTATE.PLAY, GameManager.Instance._gameState);
	}

	static void Kill(Session s, EnemyBoss boss)
	{
		// A boss must die within 300 hits. A live boss after that fails the test rather than
		// looping on.
		for (int i = 0; i < 300 && boss._isLive; i++) s.Do("PlayerAnimationEvent.EventAttackActive left");
		Assert.False(boss._isLive);
	}

	/// The death clip's zoom, to its end (it runs in slowed time).
	static void DeadZoom(Session s)
	{
		s.Do("EnemyBossAnimationEvent.EventDeadZoomIn");
		// Waits up to 600 frames for the slowed time to return to 1 and for the state to reach
		// JUMP.
		s.Until(() => Time.timeScale == 1f && GameManager.Instance._gameState == E.GAMESTATE.JUMP, 600);
	}

	/// <summary>
	/// Read by the infinity-mode test. It is set after the fourth boss's last hit and before its
	/// death clip.
	/// </summary>
	int _coinsAtFourthBoss;

	/// Jumps to two kills before the fourth boss, kills it, and plays its death, the pendant's last piece, the stone Elise
	/// and the last boss's appearance.
	EnemyBoss ToLastBoss(Session s)
	{
		StartGame(s, 398);
		EnemyBoss boss = ToBoss(s);
		Kill(s, boss);
		_coinsAtFourthBoss = GameManager.Instance.CurrentCoin;
		DeadZoom(s);
		s.Do("EnemyBossAnimationEvent.EventBossDead");
		s.Do("EnemyBossAnimationEvent.EventAppearStoneElise");
		Assert.True(GameManager.Instance._stoneElise.gameObject.activeSelf);
		s.Do("EnemyBossAnimationEvent.EventCreateLastBoss");
		Appear(s, "EventLastBossAppearZoomIn", "EventLastBossAppearZoomOut");
		// This is the same EnemyBoss returned for the fourth boss, now named as the last boss: the
		// last boss reuses it.
		Assert.Equal("BOSS_BAAL", boss.name);
		Assert.Equal("Baal, the Demon King", GameManager.Instance._bossNameDes.text);
		return boss;
	}

	[Fact]
	public void TheBossComesAtTheClearScoreAndItsDeathStartsTheNextWave()
	{
		using (Session s = new Session())
		{
			// the first wave's rows end at 1, 2 and 3 kills, the boss's row at 4
			for (int i = 0; i < 4; i++) DataManager.Instance._stageData[i]._clearScore = i + 1;
			StartGame(s, 0);
			EnemyBoss boss = ToBoss(s);
			// The boss is called after the third kill, while the boss's own row (clear score 4) is
			// still unreached.
			Assert.Equal(3, GameManager.Instance.GameScore);
			Assert.Equal("BOSS_MURMUR", boss.name);
			Assert.True(boss._bosses[0].activeSelf);
			Assert.Equal("Murmur, Duke of Death", GameManager.Instance._bossNameDes.text);

			Kill(s, boss);
			DeadZoom(s);
			EnemyManager em = s.Find<EnemyManager>();
			s.Do("EnemyBossAnimationEvent.EventBossDead");
			// The boss's death clears the appear flag and starts the pendant animation. The
			// pendant's end event clears that too.
			Assert.False(em.BossAppearFlag);
			Assert.True(em.PendantAnimationFlag);
			s.Do("EnemyBossAnimationEvent.EventPendantAnimationEnd");
			Assert.False(em.PendantAnimationFlag);

			UnitPlayer player = s.Find<UnitPlayer>();
			s.Until(() => player._state == E.UNITSTATE.JUMPUP, 300);
			s.Do("PlayerAnimationEvent.EventPlayerJumping");
			s.Frames(60);
			s.Do("PlayerAnimationEvent.EventPlayerLanding");
			s.Until(() => em._enemyLive.Count > 0, 300);
			// Waves count from 0, so 1 is the second wave, and its sky is the second image.
			Assert.Equal(1, GameManager.Instance._gameWave);
			Assert.Equal(E.GAMESTATE.PLAY, GameManager.Instance._gameState);
			BackgroundChanger bg = s.Find<BackgroundChanger>();
			Assert.Same(bg._useSkyImgs[1], bg._sky[0].sprite);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Theory]
	[InlineData(98, 0, "EventBoss1Attack1")]         // Murmur's wind knife
	[InlineData(198, 1, "EventBoss2Attack 0")]       // Bormos's death scythe from a magic square
	[InlineData(298, 2, "EventBoss3Attack1")]        // Lethe-la-tos's bats
	[InlineData(398, 3, "EventBoss4FireBezierball")] // Pluton's curving darkball
	[InlineData(0, 4, "EventLastBossAttack1")]       // Baal's energy beam
	public void EachBossAttackHurtsAnUnguardedPlayerAndAGuardReducesIt(int skip, int kind, string attack)
	{
		using (Session s = new Session())
		{
			EnemyBoss boss;
			// The last boss needs the full walk through the fourth boss's death, so the skip value
			// is unused for it.
			if (kind == 4) boss = ToLastBoss(s);
			else { StartGame(s, skip); boss = ToBoss(s); }
			Assert.True(boss._bosses[kind].activeSelf);
			Image gauge = s.Find<DarkGauge>()._darkGauge; // the darkness the player's hits fill

			float before = gauge.fillAmount;
			s.Do("EnemyBossAnimationEvent." + attack);
			s.Frames(60);
			float hurt = gauge.fillAmount - before;

			s.Do("PlayerAnimationEvent.EventChangeState"); // the hit clip ends
			s.Frames(90);
			s.Do("UnitPlayer.OnUnitGuard");
			s.Frames(30); // past the just-guard window
			before = gauge.fillAmount;
			s.Do("EnemyBossAnimationEvent." + attack);
			s.Frames(60);
			float guarded = gauge.fillAmount - before;

			// An unguarded attack must fill more than 8 % of the gauge.
			Assert.True(hurt > 0.08f, "hurt " + hurt);
			// A guard must let through less than half of the unguarded rise.
			Assert.True(guarded < hurt / 2, "guarded " + guarded + ", unguarded " + hurt);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void HitsSkillShotsAndCountersHurtTheBossUnlessItsClipMakesItMissOrGuard()
	{
		using (Session s = new Session())
		{
			StartGame(s, 98);
			EnemyBoss boss = ToBoss(s);
			float hp = boss._hp;
			for (int i = 0; i < 5; i++) s.Do("PlayerAnimationEvent.EventAttackActive left"); // and they load a skill shot
			Assert.True(boss._hp < hp);
			// Each clip state is switched on ("1"), hit once and switched off ("0") before the
			// next, so every state is tested alone.
			foreach (string state in new[] { "Miss", "Fly", "Secret", "SpiritGaurd", "HellFireGaurd" })
			{
				s.Do("EnemyBossAnimationEvent.EventBossState" + state + " 1");
				hp = boss._hp;
				s.Do("PlayerAnimationEvent.EventAttackActive left");
				Assert.Equal(hp, boss._hp);
				s.Do("EnemyBossAnimationEvent.EventBossState" + state + " 0");
			}

			hp = boss._hp;
			// Spends the skill shot that the five hits above loaded. Its active event deals the
			// damage.
			s.Do("A");
			s.Do("PlayerAnimationEvent.EventUnitSpecialAttackActive");
			Assert.True(boss._hp < hp);
			// Ends the skill clip, so the guard below starts from a free state.
			s.Do("PlayerAnimationEvent.EventCanChangeState");
			s.Do("PlayerAnimationEvent.EventChangeState");
			s.Frames(30);

			hp = boss._hp;
			s.Do("UnitPlayer.OnUnitGuard");
			s.Do("EnemyBossAnimationEvent.EventBoss1Attack1"); // within the just-guard window: a counter
			s.Frames(30);
			Assert.True(boss._hp < hp);
			Assert.Equal(E.UNITSTATE.COUNT_ATTACK, s.Find<UnitPlayer>()._state);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void TheLastBossLeadsToTheEndingAndInfinityModeCarriesCoinsAndKills()
	{
		using (Session s = new Session())
		{
			EnemyBoss boss = ToLastBoss(s);
			Kill(s, boss);
			DeadZoom(s);
			s.Do("EnemyBossAnimationEvent.EvnetLastBossDead");
			Assert.Contains("Unlock", GameManager.Instance._stoneElise.TriggerHistory);
			s.Do("EnemyBossAnimationEvent.EventShowEnding");
			// The ending passes through scene 4 before scene 3 is loaded.
			s.Until(() => Engine.LoadedScene == 4, 60);
			s.Until(() => Engine.LoadedScene == 3, 60);

			EndingManager ending = s.Find<EndingManager>();
			s.Do("EndingManager.EventEndingEnd");
			s.Until(() => ending._goInfinityButton.activeSelf, 2400);
			for (int i = 0; i < 4; i++)
				Assert.Equal(LocalTextData.GetLocalText("TEXT_DIALOGUE_ENDING_" + (i + 1), DataManager.Instance._languageKey), ending._endingText[i].text);
			Assert.Equal("Now the endless fight begins.", ending._endingInfinityHelp.text);

			s.Do("EndingManager.GoInfinityMode");
			s.Until(() => Engine.LoadedScene == 2 && GameManager.Instance != null, 60);
			s.Frames(60);
			s.Do("PlayerAnimationEvent.EventPlayerLanding");
			EnemyManager em = s.Find<EnemyManager>();
			s.Until(() => em._enemyLive.Count > 0, 300);
			// Kills carry into infinity mode: 400 after the jump to 398.
			Assert.Equal(400, GameManager.Instance.GameScore);
			// Coins carry too. Nothing is earned between the fourth boss's kill and the ending.
			Assert.Equal(_coinsAtFourthBoss, GameManager.Instance.CurrentCoin);
			Assert.Equal(DataManager.Instance._stageSplit.Count - 1, GameManager.Instance._gameWave); // the endless wave
			Assert.False(em.BossAppearFlag);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
