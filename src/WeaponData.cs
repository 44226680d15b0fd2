using System.Collections.Generic;

// 무기 한 자루 (SPWeaponData.json). 배열 순서가 무기 ID.
public class WeaponData
{
	public string _id;
	public string _assetName;
	public string _name;
	public string _desc;
	public int _hitEffect;
	public float[] _rgb;
	public float _damage;
	public E.UNLOCKTYPE _type;
	public int _unlockGoldPrice;
	public string _unlockIAPCode;
	public string _unlockid;
	public List<string> _passive;
}
