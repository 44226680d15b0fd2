// 게임 전체에서 쓰는 열거형 모음. (EnemyManager 는 using E; 로, 나머지는 E.X 로 쓴다.)
namespace E
{
	public enum GAMESTATE
	{
		MENU,
		READY,
		TUTORIAL,
		SKIP,
		PLAY,
		JUMP,
		PAUSED,
		BOSS_APPEAR,
		BOSS_DEAD,
		TIMEOUT,
		OVER
	}

	public enum UNITSTATE
	{
		IDLE,
		PREATTACK,
		ATTACK,
		ATTACK_2,
		ATTACK_3,
		ATTACK_4,
		ATTACK_5,
		CRITICAL_1,
		CRITICAL_2,
		SATTACK_1,
		SATTACK_2,
		SATTACK_3,
		COUNT_ATTACK,
		GUARD,
		DAMAGED,
		STUN,
		DEAD,
		TIME_OUT_DEAD,
		JUMPUP,
		JUMPDOWN,
		SKIPACTION
	}

	// 데이터는 LEFT/RIGHT 를 쓰고 CBaseEmemy 는 D_LEFT 로 좌우 반전을 판단한다.
	public enum DIRECTION
	{
		LEFT,
		RIGHT,
		D_LEFT = LEFT
	}

	// 값이 업적 진행도 저장 줄(achievemantTableList[값], 21 미만)과 아이콘 번호가 된다.
	public enum ACHIEVEMANT
	{
		NONE,
		PLAYCOUNT,
		GOLDEARN,
		KILLCOUNTTOTAL,
		KILLCOUNTE,
		JUSTGUARD,
		SUPERGUARD,
		SKILLSHOT,
		UPGRADECOUNT,
		GUNUNLOCK,
		ADVIEW,
		CREDIT
	}

	// COIN 은 일일 업적 보상(골드), ACOIN 은 a코인 보상.
	public enum REWARDTYPE
	{
		NONE,
		COIN,
		ACOIN
	}

	// 데이터는 GOLD 로 넣고 상점은 COIN 으로 검사하므로 같은 값이다.
	public enum UNLOCKTYPE
	{
		COIN,
		GOLD = COIN,
		IAP,
		PACKAGE,
		FREE
	}

	public enum COSTUMETYPE
	{
		COIN,
		IAP,
		PACKAGE,
		FREE
	}

	public enum SHOP
	{
		STATS,
		GUN,
		COSTUME
	}

	// _talkData 의 키. (대사 수 3 / 2 / 3 / 3 / 5)
	public enum TALKTYPE
	{
		PLAYER,
		MONSTER,
		ELISE,
		TUTORIAL,
		BOSS
	}

	// 튜토리얼 버튼 막기 비트 플래그
	public enum TUTORIALBLOCK
	{
		TB_ATTACK = 1,
		TB_SHIELD = 2,
		TB_SKILL = 4
	}

	// 0~3 은 스테이지 테마 순서, END 는 마지막 웨이브
	public enum STAGENAMEIMG
	{
		END = 4
	}

	// _upgradeData, _upgradePrice 순서 (공격, 속도, 방어)
	public enum STATSTYPE
	{
		ATK,
		SPD,
		DEF
	}

	public enum Upgrade
	{
		Attack,
		AttackSpeed,
		Defence
	}

	public enum UPGRADETYPE
	{
		NORMAL,
		SKILL
	}
}
