using System.Collections.Generic;

// 코스튬 하나 (CostumeData.json). 배열 순서가 코스튬 ID.
public class CostumeData
{
	public string _id;
	public string _name;
	public string _desc;
	public float[] _rgb;
	public E.COSTUMETYPE _type;
	public int _unlockPrice;
	public string _unlockIAPCode;
	public List<string> _passive;
}
