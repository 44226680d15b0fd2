// 스테이지에 나오는 적 종류와 등장 비율
public class StagePoolData
{
	public string _key;
	public float _ratio;
	public float _killCP;
}
