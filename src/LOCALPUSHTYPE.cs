// 로컬 푸시 종류. 값이 알림 ID 가 된다.
public enum LOCALPUSHTYPE
{
	BeforeMondayWeekResult,
	MondayWeekResult,
	DailyCheck,
	EnergyFull,
	BeforeThursdayWeekResult,
	ThursdayWeekResult,
	FinishCookieOven,
	FeedBackCookieOven
}
