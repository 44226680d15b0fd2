using UnityEngine;

// 명령어 매니저 (EnemyManager, UnitPlayer 의 _commandManager). 코드에서 부르는 멤버는 없다.
public class CommandManager : MonoBehaviour
{
}
