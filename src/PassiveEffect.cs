// 장착한 무기, 코스튬, 업그레이드 패시브의 합
public class PassiveEffect
{
	public float _totalDmgUp;
	public float _critUp;
	public float _caDmgUp;
	public float _speedUp;
	public float _fastSkillMotion;
	public float _spdUpAfterJguard;
	public float _jguardTimeIncrease;
	public float _totalDefUp;
	public float _totalSkillDmgUp;
	/// <summary>
	/// The last two fields are whole-number counts, unlike the float amounts above.
	/// </summary>
	public int _reloadHitDecrease;
	public int _shieldUp;
}
