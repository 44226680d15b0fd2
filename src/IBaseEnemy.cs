// 적 유닛 표시 (CBaseEmemy). 코드에서 이 타입으로 부르는 멤버는 없다.
public interface IBaseEnemy
{
}
