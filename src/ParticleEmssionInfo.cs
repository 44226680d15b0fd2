using UnityEngine;

// 히트 이펙트의 파티클 하나 (ParticlePlayEmit 가 이 파티클을 한 번에 몇 개 뿜을지)
public class ParticleEmssionInfo : MonoBehaviour
{
	public int _emissionCount = 1;
}
