// 패시브 스킬 하나 (PassiveSkillData.json)
public class PassiveData
{
	public string _id;
	public int _index;
	public string _icon;
	public string _name;
	public string _desc;
	public float _amount;
	public string _type;
}
