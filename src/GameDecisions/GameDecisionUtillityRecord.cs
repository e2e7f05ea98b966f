/*
 * Holds game-decision tuning values as strings for JsonFx serialization. It covers a cap and a
 * coefficient for each of five actions, upper and lower influence bounds, a foul multiplier, and
 * counter-attack and rebound bases.
 */
using JsonFx.Json;

namespace GameDecisions
{
	[JsonSerializable]
	public class GameDecisionUtillityRecord
	{
		//重み付け加算値上限
		public string m_DribbleWeight;
		public string m_PassWeight;
		public string m_InShootWeight;
		public string m_OutShootWeight;
		public string m_ReboundWeight;
		
		//重み付け加算係数
		public string m_DribbleCoefficient;
		public string m_PassCoefficient;
		public string m_InShootCoefficient;
		public string m_OutShootCoefficient;
		public string m_ReboundCoefficient;
		
		//影響度上限	//影響度下限
		public string m_InfluenceMax;
		public string m_InfluenceMin;
		
		//ファール発生時の影響倍数
		public string m_FoulDiff;
		
		//カウンターアタック対策の計算用
		public string m_CounterBase;
		
		//リバウンド判定用計算用
		public string m_ReboundBase;
	}
}
