using UnityEngine;

// 히트 이펙트 : 맞은 자리로 파티클들을 옮겨 한 번씩 뿜는다.
public class ParticlePlayEmit : MonoBehaviour
{
	public ParticleEmssionInfo[] _particles;

	public void PlayEmit(Vector3 pos)
	{
		if (_particles == null)
		{
			return;
		}

		for (int i = 0; i < _particles.Length; ++i)
		{
			_particles[i].transform.localPosition = pos;
			_particles[i].GetComponent<ParticleSystem>().Emit(_particles[i]._emissionCount);
		}
	}
}
