// 업적 한 줄 (AchieveData.csv, DailyAchieveData.csv)
public class AchievemantData
{
	public int _index;
	public string _name;
	public string _desc;
	public E.ACHIEVEMANT _achievetype;
	public int _succesCount;
	public E.REWARDTYPE _rewardType;
	public int _reward;
}
