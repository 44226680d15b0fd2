using UnityEngine;

// 적 체력바 매니저 (EnemyManager._hpController). 체력바는 각 적의 EnemyHP 가 그린다.
public class EnemyHPController : MonoBehaviour
{
}
