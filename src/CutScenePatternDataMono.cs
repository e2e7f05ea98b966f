/*
 * Holds the serialized parameters of one cut-scene pattern. CreatePatternScene reads
 * IsControllCutScene and Is3point from it and writes the three ControllCutScene fields when a
 * choice is made or on replay.
 */
using UnityEngine;
using System.Collections.Generic;

/*------------------------------------------------
★演出走らせるための親
------------------------------------------------*/
public class CutScenePatternDataMono : MonoBehaviour
{

	[SerializeField]
	public bool IsControllCutScene = false;//選択式演出かどうか

	[SerializeField]
	public bool Is3point = false;//3ポイントシュートかどうか

	[SerializeField]
	public int Id = 0;//ID

	[SerializeField]
	public int IdType = 0;//ID

	[SerializeField]
	public int SubId = 0;//サブIDア

	[SerializeField]
	public float TimeUntilAction = 0;

	[SerializeField]
	public int ControllCutSceneId = 0;
	[SerializeField]
	public int ControllCutSceneSubId = 0;
	[SerializeField]
	public int ControllCutSceneType = 0;

	[SerializeField]
	public float LeftTimeForClutch = 0;

	[SerializeField]
	public int SetOwnPositionId_1;
	[SerializeField]
	public int SetOwnPositionId_2;
	[SerializeField]
	public int SetOwnPositionId_3;
	[SerializeField]
	public int SetOwnPositionId_4;

	[SerializeField]
	public int SetOpponentPositionId_1;
	[SerializeField]
	public int SetOpponentPositionId_2;
	[SerializeField]
	public int SetOpponentPositionId_3;
	[SerializeField]
	public int SetOpponentPositionId_4;

	[SerializeField]
	public int OutPutPositionId;

	[SerializeField]
	public List<CutSceneSequenceData> PlayerSequenceDatas;

}
