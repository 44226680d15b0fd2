using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The steps a person takes in a game (scene 2), for tests to share: copy the pattern.
static class GameRun
{
	/// From the title: starts a game as a returning player (the tutorial done) and declines the blessing ad if it is offered.
	public static void Start(Session s)
	{
		PlayerPrefs.SetInt("Tutorial", 1);
		s.Do("TitleManager.OnGameStart");
		s.Frames(2);
		// Still on scene 1 two frames later means the blessing ad was offered, so it is declined.
		if (Engine.LoadedScene == 1) s.Do("PopupBuff.OnCancel");
	}

	/// Waits for the game scene and the player's jump down, and plays the landing clip's events: the stage-skip map (or
	/// the tutorial) comes next.
	public static UnitPlayer Land(Session s)
	{
		s.Until(() => Engine.LoadedScene == 2 && GameManager.Instance != null, 60);
		UnitPlayer player = s.Find<UnitPlayer>();
		s.Until(() => player._state == E.UNITSTATE.JUMPDOWN, 60);
		s.Do("PlayerAnimationEvent.EventPlayerLandingEffect");
		s.Do("PlayerAnimationEvent.EventPlayerLanding");
		// The argument names the clip whose end is played, here the jump down.
		s.Do("PlayerAnimationEvent.EventChangeState JumpDown");
		return player;
	}

	/// Start, Land, and the stage-skip map closed: the game is then in PLAY.
	public static void StartAndLand(Session s)
	{
		Start(s);
		Land(s);
		// Closing the map without a jump starts play at 0 kills.
		s.Do("SkipMinimapController.OnClose");
	}

	/// Runs frames until an enemy stands in the first slot, and returns it.
	public static CBaseEmemy FirstEnemy(Session s)
	{
		EnemyManager enemies = s.Find<EnemyManager>();
		// Waits for the enemy to stop moving as well, so the shots that follow find it in place.
		s.Until(() => enemies._enemyLive.Count > 0 && enemies._enemyLive[0]._live && !enemies._enemyLive[0]._isMoving, 600);
		return enemies._enemyLive[0];
	}

	/// One shot of the player's attack clip (Z held): the clip's EventAttackActive, then its end.
	public static void Shoot(Session s)
	{
		s.Do("PlayerAnimationEvent.EventAttackActive left");
		// Ending the clip lets the next Shoot start a new attack. Without it the second shot would
		// fall in the same clip.
		s.Do("PlayerAnimationEvent.EventChangeState Attack");
	}

	/// The clip events of an enemy's current model (what its animator would call).
	public static EnemyAnimationEvent Clips(CBaseEmemy enemy) { return enemy.GetComponentInChildren<EnemyAnimationEvent>(); }

	/// Waits for the enemy's pre-attack and ends it: the enemy is then in its attack clip, before the blow lands.
	public static void RaiseAttack(Session s, CBaseEmemy enemy)
	{
		s.Until(() => enemy._state == E.UNITSTATE.PREATTACK, 600);
		Clips(enemy).EventReadyToNextAttack();
	}

	/// Runs a frame in which every enemy's clips play to their end (a pre-attack ends; an attack lands when `land`, and
	/// ends) and the player's damaged clip ends.
	public static void PlayClips(Session s, bool land)
	{
		// Iterates a copy, so the clip events may change _enemyLive without breaking the loop.
		foreach (CBaseEmemy enemy in s.Find<EnemyManager>()._enemyLive.ToArray())
		{
			if (enemy._state != E.UNITSTATE.PREATTACK && enemy._state != E.UNITSTATE.ATTACK) continue;
			// With land false, attacks end without their blow, so the player is never hurt.
			if (enemy._state == E.UNITSTATE.ATTACK && land) Clips(enemy).EventAttackActive();
			Clips(enemy).EventReadyToNextAttack();
		}
		// Ends the hit clip, so the player can act on the next frame.
		if (s.Find<UnitPlayer>()._state == E.UNITSTATE.DAMAGED) s.Do("PlayerAnimationEvent.EventChangeState Damaged");
		s.Frames(1);
	}

	/// The dark gauge's fill in CP (0..100).
	public static float Darkness(Session s) { return s.Find<DarkGauge>()._darkGauge.fillAmount * 100f; }
}

public class GameTests
{
	/// <summary>
	/// (attack + ATK level × upgrade step + weapon damage) × (1 + total damage up). Example: (10 +
	/// 3 × 2 + 0) × 1.1 = 17.6.
	/// </summary>
	static float BaseDamage()
	{
		DataManager data = DataManager.Instance;
		return (data._playerData._attack + data.PlayerAtkLv * data._upgradeData[0]._data._increaseAmount + PassiveManager.Instance._weaponDamage) * (1 + PassiveManager.Instance.GetPassiveData()._totalDmgUp);
	}

	[Fact]
	public void AShortGameKillsScoresEarnsCoinsAndEndsInTheResultWhenTheDarkGaugeIsFull()
	{
		using (Session s = new Session())
		{
			DataManager.Instance._aCoin = 300;      // a costume can be bought: the coin text still starts at 0
			GameRun.StartAndLand(s);
			GameManager game = GameManager.Instance;
			Assert.Equal(E.GAMESTATE.PLAY, game._gameState);
			// The shown coin count is this game's, not the saved coins.
			Assert.Equal("0", s.Find<UIManager>()._displayCoin.text);
			CBaseEmemy enemy = GameRun.FirstEnemy(s);
			EnemyData data = DataManager.Instance._enemyData[enemy.name];
			s.Do("Z");
			GameRun.Shoot(s);
			Assert.True(enemy._hp < enemy._maxHP);
			for (int i = 0; i < 10 && enemy._live; i++) GameRun.Shoot(s);
			Assert.False(enemy._live);
			Assert.Equal(1, game.GameScore);
			// 150 frames let the dropped coins fly in and be counted.
			s.Frames(150);
			Assert.InRange(game._currentCoin, data._minGold, data._maxGold);
			Assert.Equal(game._currentCoin.ToString(), s.Find<UIManager>()._displayCoin.text);

			UnitPlayer player = s.Find<UnitPlayer>();
			// Enemies' blows land until the gauge fills and the game times out, within 3000
			// frames.
			for (int i = 0; i < 3000 && game._gameState != E.GAMESTATE.TIMEOUT; i++) GameRun.PlayClips(s, true);
			Assert.Equal(E.UNITSTATE.TIME_OUT_DEAD, player._state);
			s.Do("PlayerAnimationEvent.EventTimeOutDeadAnimFinish");
			Assert.Equal(E.GAMESTATE.OVER, game._gameState);
			// A popup may open at the game's end, and it is declined so the result shows.
			if (PopupManager.Instance._currentActivePopUp.Count > 0) s.Do("PopupGold.OnCancel");
			GameResultManager result = s.Find<GameResultManager>();
			s.Until(() => result.gameObject.activeSelf && result._playerScoreText.text == "1", 120);
			Assert.Equal(game._currentCoin.ToString(), result._coinText.text);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void AShotDealsTheAttackCriticalsMultiplyItAndAGuardingEnemyTakesItsShare()
	{
		using (Session s = new Session())
		{
			DataManager.Instance.PlayerAtkLv = 3;   // three ATK upgrades bought
			GameRun.StartAndLand(s);
			UnitPlayer player = s.Find<UnitPlayer>();
			CBaseEmemy enemy = GameRun.FirstEnemy(s);
			s.Do("Z");
			// Ordinary enemies are killed until a guardian stands first. Only a guardian gives all
			// three cases.
			while (!enemy.name.StartsWith("GUARDIAN"))
			{
				while (enemy._live) GameRun.Shoot(s);
				enemy = GameRun.FirstEnemy(s);
			}
			enemy._hp = enemy._maxHP = 100000;   // a guardian (it guards on its sequence), sturdy enough to take every shot
			float damage = BaseDamage();
			float critical = damage * DataManager.Instance._playerData._critDmgMult;
			float guardRate = DataManager.Instance._gameSettings._enemyGuardDmgRate;
			HashSet<string> seen = new HashSet<string>();
			// Stops once normal, critical and guarded hits have each been seen, within 600 shots.
			for (int i = 0; i < 600 && seen.Count < 3; i++)
			{
				GameRun.PlayClips(s, false);   // Z held: the next attack clip has begun, critical at the critical rate
				bool crit = player._state == E.UNITSTATE.CRITICAL_1 || player._state == E.UNITSTATE.CRITICAL_2;
				bool guard = enemy._state == E.UNITSTATE.GUARD;
				float hp = enemy._hp;
				GameRun.Shoot(s);
				// The hit is truncated, then the guard's share is truncated again. Example: damage
				// 17.6 gives 17, and 17 × 0.3 = 5.1 gives 5. A critical of 17.6 × 1.5 = 26.4 gives
				// 26.
				float expected = guard ? (int)((int)(crit ? critical : damage) * guardRate) : (int)(crit ? critical : damage);
				Assert.Equal(expected, hp - enemy._hp);
				// A guarded critical counts as "guard".
				seen.Add(guard ? "guard" : crit ? "critical" : "normal");
			}
			Assert.Equal(3, seen.Count);
		}
	}

	[Fact]
	public void ThePlayersHitsAShieldTakesTheFirstThenDefenceAGuardTakesLessAndAJustGuardNothing()
	{
		using (Session s = new Session())
		{
			PassiveManager.Instance.AdsBuffFlag = true;   // the blessing ad watched at the title: one shield
			GameRun.StartAndLand(s);
			UnitPlayer player = s.Find<UnitPlayer>();
			Assert.Equal(1, player._adsShieldCount);
			CBaseEmemy enemy = GameRun.FirstEnemy(s);
			enemy._hp = enemy._maxHP = 100000;
			float attack = DataManager.Instance._enemyData[enemy.name]._attack;
			// Example: an attack of 20 against 10 defence hurts 20 × 0.9 = 18. A guard rate of 0.5
			// then gives 9.
			float hurt = attack * (1 - DataManager.Instance._playerData._defence * 0.01f);
			float guarded = hurt * DataManager.Instance._gameSettings._playerGuardDmgRate;

			// the shield breaks: no damage
			GameRun.RaiseAttack(s, enemy);
			float before = GameRun.Darkness(s);
			GameRun.Clips(enemy).EventAttackActive();
			s.Frames(1);
			Assert.Equal(0, player._adsShieldCount);
			Assert.False(player._isDamaged);
			// The 0.1 CP allows for the gauge's rise with time during that frame.
			Assert.InRange(GameRun.Darkness(s) - before, 0f, 0.1f);
			GameRun.Clips(enemy).EventReadyToNextAttack();

			// not guarding: hurt less the defence, the darkness rises by it; the blow is sent as the start names the enemy
			GameRun.RaiseAttack(s, enemy);
			before = GameRun.Darkness(s);
			s.Do(enemy.transform.parent.name + "/EnemyAnimationEvent.EventAttackActive");
			s.Frames(1);
			Assert.Equal(E.UNITSTATE.DAMAGED, player._state);
			Assert.InRange(GameRun.Darkness(s) - before, hurt, hurt + 0.1f);
			// The damage text shows the hurt truncated, so 18.6 shows as "18".
			Assert.Contains(s.Find<DisplayDamageManager>()._displayDmgText, t => t.text == ((int)hurt).ToString());
			GameRun.Clips(enemy).EventReadyToNextAttack();
			s.Do("PlayerAnimationEvent.EventChangeState Damaged");

			// guarding, too late for a just guard (0.4 s after D): the guard's share of the hurt
			GameRun.RaiseAttack(s, enemy);
			s.Do("D");
			// Together with the just guard below, this puts the window's end between 5 and 24
			// frames after D.
			s.Frames(24);
			before = GameRun.Darkness(s);
			GameRun.Clips(enemy).EventAttackActive();
			s.Frames(1);
			Assert.False(player._isActivedCounterAttack);
			Assert.InRange(GameRun.Darkness(s) - before, guarded, guarded + 0.1f);
			GameRun.Clips(enemy).EventReadyToNextAttack();
			// The next D starts a fresh guard only once this guard has ended.
			s.Until(() => !player._isGuardMode, 60);

			// a just guard (0.1 s after D): no darkness, a counter
			GameRun.RaiseAttack(s, enemy);
			s.Do("D");
			s.Frames(5);
			before = GameRun.Darkness(s);
			GameRun.Clips(enemy).EventAttackActive();
			s.Frames(1);
			Assert.True(player._isActivedCounterAttack);
			Assert.InRange(GameRun.Darkness(s) - before, 0f, 0.1f);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void JustGuardsCounterEveryLiveEnemyAndTheThirdInARowIsASuperCounter()
	{
		using (Session s = new Session())
		{
			DataManager.Instance.PlayerEquipID = 2;   // a weapon with the passive that speeds attacks after a just guard
			PassiveManager.Instance.SetPassiveData();
			GameRun.StartAndLand(s);
			UnitPlayer player = s.Find<UnitPlayer>();
			CBaseEmemy enemy = GameRun.FirstEnemy(s);
			enemy._hp = enemy._maxHP = 100000;
			// The counter is truncated once. The third in a row multiplies it again, with no
			// truncation. Example: base 17.6 with counter mult 1 gives 35. With super mult 2 the
			// third is 70.
			float counter = (int)(BaseDamage() * (DataManager.Instance._playerData._counterAttackDmgMult + 1));
			float[] expected = { counter, counter, counter * DataManager.Instance._playerData._superCcounterAttackDmgMult };
			for (int i = 0; i < 3; i++)
			{
				GameRun.RaiseAttack(s, enemy);
				s.Do("D");
				s.Frames(5);
				float hp = enemy._hp;
				GameRun.Clips(enemy).EventAttackActive();
				// 15 frames let the counter land.
				s.Frames(15);
				Assert.Equal(E.UNITSTATE.COUNT_ATTACK, player._state);
				Assert.Equal(expected[i], hp - enemy._hp);
				GameRun.Clips(enemy).EventReadyToNextAttack();
				s.Until(() => !player._isGuardMode, 60);
			}

			// an attack right after a just guard runs faster by the passive's share
			GameRun.RaiseAttack(s, enemy);
			s.Do("D");
			s.Frames(5);
			GameRun.Clips(enemy).EventAttackActive();
			s.Frames(10);
			s.Do("PlayerAnimationEvent.EventCanChangeState");
			s.Do("Z");
			// Example: an attack rate of 1 with 0.2 speed-up gives 1.2, compared to 3 decimals.
			float speed = DataManager.Instance._playerData._attackRate * (1 + PassiveManager.Instance.GetPassiveData()._spdUpAfterJguard);
			Assert.Equal(speed, player._animator.speed, 3);
		}
	}

	[Fact]
	public void FiveLandedShotsLoadASkillBulletUpToThreeAndTheSkillShotHitsEveryEnemy()
	{
		using (Session s = new Session())
		{
			DataManager.Instance.PlayerSpeedLv = 10;   // past level 9: the skill shot's motion 20 % faster
			GameRun.StartAndLand(s);
			UnitPlayer player = s.Find<UnitPlayer>();
			EnemyManager enemies = s.Find<EnemyManager>();
			GameRun.FirstEnemy(s);
			s.Do("A");
			// Without a loaded bullet, A does not start the skill shot.
			Assert.NotEqual(E.UNITSTATE.SATTACK_1, player._state);
			s.Do("Z");
			int reload = DataManager.Instance._playerData._skillShotReloadCount;
			for (int i = 1; i <= 5 * reload; i++)
			{
				// Keeps whoever stands first alive, so every shot lands.
				GameRun.FirstEnemy(s)._hp = 100000;
				GameRun.Shoot(s);
				// Integer division, capped at the maximum. Example: with reload 5, 12 shots give 2
				// bullets, and 25 shots give min(5, max).
				Assert.Equal(Math.Min(i / reload, DataManager.Instance._playerData._maxSkillShotBullet), player.SkillBulletCount());
			}
			// After 5 × reload landed shots the gauge holds only 4 × reload: it does not count
			// every shot.
			Assert.Equal(reload * 4, player._skillgauge);
			// Waits for three enemies, so the skill shot is seen hitting each one.
			s.Until(() => enemies._enemyLive.Count == 3, 600);
			float[] hp = Array.ConvertAll(enemies._enemyLive.ToArray(), e => e._hp);
			s.Do("A");
			Assert.Equal(E.UNITSTATE.SATTACK_1, player._state);
			Assert.Equal(1.2f, player._animator.speed, 3);
			s.Do("PlayerAnimationEvent.EventUnitSpecialAttackActive");
			// Firing spends one bullet's worth of gauge.
			Assert.Equal(reload * 3, player._skillgauge);
			float skill = (int)(BaseDamage() * DataManager.Instance._playerData._skillShotDmgMult);
			for (int i = 0; i < 3; i++)
			{
				float rate = enemies._enemyLive[i]._state == E.UNITSTATE.GUARD ? DataManager.Instance._gameSettings._enemyGuardDmgRate : 1f;
				// As with shots, the skill damage is truncated and the guard's share truncated
				// again.
				Assert.Equal((int)(skill * rate), hp[i] - enemies._enemyLive[i]._hp);
			}
		}
	}

	[Fact]
	public void EnemiesComeAtTheStageCoolDownUpToThreeAndByThePoolsRatios()
	{
		using (Session s = new Session())
		{
			GameRun.StartAndLand(s);
			EnemyManager enemies = s.Find<EnemyManager>();
			StageData stage = DataManager.Instance._stageData[0];
			float start = Time.time;
			List<float> times = new List<float>();
			for (int i = 0; i < 600; i++)
			{
				if (enemies._enemyLive.Count > times.Count) times.Add(Time.time - start);
				s.Frames(1);
			}
			Assert.Equal(3, times.Count);
			// The first enemy comes about 1.5 s after landing, and the next ones at the stage's
			// cooldown.
			Assert.InRange(times[0], 1.45f, 1.55f);
			Assert.InRange(times[1] - times[0], stage._enemyRegenCoolTime - 0.02f, stage._enemyRegenCoolTime + 0.05f);
			Assert.InRange(times[2] - times[1], stage._enemyRegenCoolTime - 0.02f, stage._enemyRegenCoolTime + 0.05f);

			// the pool of each stage: the kinds drawn as often as their ratios say (the gold monster's too)
			MethodInfo draw = typeof(EnemyManager).GetMethod("GetEnemyInfo", BindingFlags.Instance | BindingFlags.NonPublic);
			for (int n = 0; n < 3; n++)
			{
				Dictionary<string, int> counts = new Dictionary<string, int>();
				// 4000 draws each, within 0.025 of the ratio. Example: a ratio of 0.3 needs 1100
				// to 1300 draws.
				for (int i = 0; i < 4000; i++)
				{
					string name = ((EnemyData)draw.Invoke(enemies, new object[] { n }))._name;
					counts[name] = (counts.ContainsKey(name) ? counts[name] : 0) + 1;
				}
				foreach (StagePoolData pool in DataManager.Instance._stageData[n]._stagePoolData)
					Assert.InRange(counts[pool._key] / 4000f, pool._ratio - 0.025f, pool._ratio + 0.025f);
			}
		}
	}

	[Fact]
	public void AfterTheWavesLastEnemyTheSummonsStopAndItsBossComesOnceTheFieldIsClear()
	{
		using (Session s = new Session())
		{
			GameRun.StartAndLand(s);
			GameManager game = GameManager.Instance;
			EnemyManager enemies = s.Find<EnemyManager>();
			GameRun.FirstEnemy(s);
			// as if 98 enemies had come and all but the one on the field were killed
			int last = DataManager.Instance._stageData[DataManager.Instance._stageWaveCount[0] - 1]._clearScore;
			// last − 2 kills plus the one enemy on the field. With the summon count at last − 1,
			// exactly one more enemy comes.
			for (int i = 0; i < last - 2; i++) game.IncreaseGameScore();
			enemies._summonCount = last - 1;
			s.Until(() => enemies._enemyLive.Count == 2, 300);
			// The summons stop at the clear score: the field never holds more than these two.
			Assert.Equal(last, enemies._summonCount);
			while (enemies._enemyLive.Count > 0) { GameRun.FirstEnemy(s).UnitMustDead(); s.Frames(100); }
			s.Frames(5);
			Assert.True(enemies._bossAppear);
			// The boss is the first entry of its stage's pool.
			Assert.Equal(DataManager.Instance._stageData[game._gameStage]._stagePoolData[0]._key, enemies._bossEnemy.name);
			s.Frames(300);
			Assert.Empty(enemies._enemyLive);
		}
	}

	[Fact]
	public void TheScorePassesTheStagesAndAtTheWaveSplitThePlayerJumpsToTheNextThemeAndItsName()
	{
		using (Session s = new Session())
		{
			GameRun.StartAndLand(s);
			GameManager game = GameManager.Instance;
			List<StageData> stages = DataManager.Instance._stageData;
			for (int score = 1; score <= stages[3]._clearScore; score++)
			{
				game.IncreaseGameScore();
				int stage = 0;
				while (stages[stage]._clearScore <= score) stage++;
				Assert.Equal(stage, game._gameStage);
			}
			// The stage reached is named in a stage split, so this score crosses into the next
			// wave.
			Assert.Contains(DataManager.Instance._stageSplit, x => x._stageSplit == stages[game._gameStage]._name);
			Assert.Equal(1, game._gameWave);
			Assert.Equal(1, game.GetStageTheme());
			Assert.Equal(E.GAMESTATE.JUMP, game._gameState);

			UnitPlayer player = s.Find<UnitPlayer>();
			s.Until(() => player._state == E.UNITSTATE.JUMPUP, 120);
			s.Do("PlayerAnimationEvent.EventPlayerJumping");
			s.Do("PlayerAnimationEvent.EventChangeState JumpUp");
			s.Frames(30);
			BackgroundChanger background = s.Find<BackgroundChanger>();
			Assert.Same(background._useBackgroundImgs[1], background._skyBackground.sprite);
			s.Until(() => player._state == E.UNITSTATE.JUMPDOWN, 60);
			s.Do("PlayerAnimationEvent.EventPlayerLanding");
			Assert.Equal(E.GAMESTATE.PLAY, game._gameState);
			Assert.Equal(LocalTextData.GetLocalText("TEXT_STAGE2_NAME", DataManager.Instance._languageKey), s.Find<UIManager>()._displayStageNameName.text);
		}
	}

	[Fact]
	public void AKillDropsCoinsInItsRangeAndEachDropPaysExactlyWhatItWasWorth()
	{
		using (Session s = new Session())
		{
			GameRun.StartAndLand(s);
			GameManager game = GameManager.Instance;
			CBaseEmemy enemy = GameRun.FirstEnemy(s);
			EnemyData data = DataManager.Instance._enemyData[enemy.name];
			int saved = DataManager.Instance._coin;
			enemy.UnitMustDead();
			s.Frames(150);
			Assert.InRange(game._currentCoin, data._minGold, data._maxGold);
			Assert.Equal(saved + game._currentCoin, DataManager.Instance._coin);

			// a big drop (a gold monster's) split over the five coins, then a small one of a coin each
			int coins = game._currentCoin;
			game.CoinDrain(Vector3.zero, 30);
			s.Frames(150);
			Assert.Equal(coins + 30, game._currentCoin);
			game.CoinDrain(Vector3.zero, 2);
			s.Frames(150);
			Assert.Equal(coins + 32, game._currentCoin);
		}
	}

	[Fact]
	public void TheDarkGaugeRisesWithTimeInPlayAndHitsAndKillsDrainIt()
	{
		using (Session s = new Session())
		{
			GameRun.StartAndLand(s);
			StageData stage = DataManager.Instance._stageData[0];
			float before = GameRun.Darkness(s), start = Time.time;
			s.Frames(300);
			// The gauge rises by secondCP each second. Example: 0.5 over 5 s adds 2.5 CP, within
			// 0.05.
			Assert.InRange(GameRun.Darkness(s) - before, stage._secondCP * (Time.time - start) - 0.05f, stage._secondCP * (Time.time - start) + 0.05f);

			CBaseEmemy enemy = GameRun.FirstEnemy(s);
			enemy._hp = enemy._maxHP = 100000;
			s.Do("Z");
			before = GameRun.Darkness(s);
			start = Time.time;
			GameRun.Shoot(s);
			s.Frames(90);
			float rise = stage._secondCP * (Time.time - start);
			// One hit drains attackCP from the rise over the 90 frames.
			Assert.InRange(GameRun.Darkness(s) - before, rise - stage._attackCP - 0.05f, rise - stage._attackCP + 0.05f);

			before = GameRun.Darkness(s);
			start = Time.time;
			enemy.UnitMustDead();
			s.Frames(90);
			rise = stage._secondCP * (Time.time - start);
			// A kill drains killCP × 0.99. Example: a killCP of 10 drains 9.9 CP.
			float kill = enemy._killCP * 0.33f * 3;
			Assert.InRange(GameRun.Darkness(s) - before, rise - kill - 0.05f, rise - kill + 0.05f);
		}
	}

	[Fact]
	public void PauseFreezesTimeAndTheGaugeUntilResumedByButtonOrBackKeyAndCanGoToTheTitle()
	{
		using (Session s = new Session())
		{
			GameRun.StartAndLand(s);
			GameManager game = GameManager.Instance;
			GamePauseManager pause = s.Find<GamePauseManager>();
			GameRun.FirstEnemy(s);
			s.Do("Escape");
			Assert.Equal(E.GAMESTATE.PAUSED, game._gameState);
			Assert.True(pause.gameObject.activeSelf);
			float time = Time.time, darkness = GameRun.Darkness(s);
			s.Frames(120);
			// Time.time and the gauge stay put while paused.
			Assert.Equal(time, Time.time);
			Assert.Equal(darkness, GameRun.Darkness(s));
			s.Do("GamePauseManager.OnGameResume");
			Assert.Equal(E.GAMESTATE.PLAY, game._gameState);
			Assert.False(pause.gameObject.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			s.Frames(60);
			Assert.True(GameRun.Darkness(s) > darkness);

			s.Do("Escape");
			// The second back key resumes.
			s.Do("Escape");
			Assert.Equal(E.GAMESTATE.PLAY, game._gameState);
			// leaving the app pauses the game, and coming back leaves it paused
			s.Do("pause");
			s.Do("resume");
			Assert.Equal(E.GAMESTATE.PAUSED, game._gameState);
			Assert.True(pause.gameObject.activeSelf);
			s.Do("GamePauseManager.OnGameGoTitle");
			// Leaving for the title restores the time scale.
			s.Until(() => Engine.LoadedScene == 1, 5);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
