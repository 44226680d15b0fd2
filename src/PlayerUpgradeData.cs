// DataManager 가 들고만 있는 업그레이드 데이터 (쓰는 곳 없음)
public class PlayerUpgradeData
{
}
