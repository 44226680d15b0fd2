// 기기 언어
public enum LC_LANGUAGE
{
	KOREAN,
	ENGLISH
}
