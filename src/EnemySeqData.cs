using System.Collections.Generic;

// 적 AI 행동 순서 (EnemySequenceData.json 의 "Sequence")
public class EnemySeqData
{
	public List<Sequence> _seq;
}
