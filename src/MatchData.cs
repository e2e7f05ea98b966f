/*
 * Holds the record of one possession that GameDecision uses for scoring, stats and replay choice.
 * The main constructor fills the fields common to every play from a set play, the current quarter
 * and the running scores. One of the Set methods then writes how the possession ended. Each Set
 * method turns the user's side (attack or defense) into Result, so User always means the user's
 * team won that exchange. GameDecision later reads UserPoint, RaivalPoint and the Old scores to
 * find lead changes, and sets isPreview and isClutchTime.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;

public class MatchData
{
	/// <summary>
	/// Stored as the quarter index plus one, so 1 to 4 for regular quarters and 5 for overtime.
	/// </summary>
	public int quarterNum;
	public int id;						// ナンバー ユーザー相手両方ともidで見ている場所あり
	public int Tactics;					// 戦術ID
	public int SetPlayId;				// 決定で使用されたセットプレイ
	public int SetPlayPoint;			// 決定で使われた得点数
	public int MatchUpNum;				// 各決定がマッチアップ何戦目か			
	/// <summary>
	/// Whether the user was attacking or defending in this possession. The Set methods read this to
	/// decide Result.
	/// </summary>
	public StateTypes.ActionType UserAction;
	public StateTypes.ResultType Result;		// 勝ち負け
	public StateTypes.PointType Point;			// シュート得点
	public StateTypes.ScoreType Score;			// 得点法 通常 リバお か 攻撃返し
	public StateTypes.EndPlayType EndPlay;		// 攻撃が終えた攻撃ボタン
	/// <summary>
	/// The winning and losing players of the exchange, filled in by the Set methods that take
	/// player ids.
	/// </summary>
	public int pointPlayerId;
	public int defeatPlayerId;
	
	// シーンにとって
	///////////////////////////////////////////////////////
	public int offenseLastActionId;				// 攻撃中終えたプレイ
	public int defenseLastActionId;				// 守ってる人が終えたプレイ
	
	/// <summary>
	/// Not set in this class. GameDecision compares them with the Old scores, taken before the
	/// play, to detect lead changes.
	/// </summary>
	public int UserPoint;
	public int RaivalPoint;
	public int OldUserPoint;
	public int OldRaivalPoint;
	public float time;			// 時間
	public bool isPreview;	// 再生フラグ
	public bool isWatched;	// 再生したか
	public int SceneID;
	public int SubSceneID;
	public int SceneTypeID;
	public List<SkillInvocation> UserPlayerSkills;			// シーンスキルリスト
	public List<SkillInvocation> OpponentPlayerSkills;		// シーンスキルリスト
	public List<int> FreeThrowIds;			// フリースロー誰がした
	public BonusParameter UserSkillBonus;
	public BonusParameter OpponentSkillBonus;
	public BonusParameter TacticsBonus;
	
	///////////////////////////////////////////////////////

	// その他の項目
	public float SuccessRate;

	public bool isClutchTime;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MatchData() { }

	public MatchData(SetPlayData _setPlay,int _decisionNum,StateTypes.ActionType _action)
	{
		//全部負けにしておく 攻防一緒にしていたが勝っているならば上書きすることにした
		quarterNum = (int)GameDecision.m_Quarter + 1;
		id = _decisionNum;
		
		//戦術
		Tactics = 0;
		
		//ゲームシーン決定
		SetPlayId = _setPlay.set_play_id;
		SetPlayPoint = _setPlay.point;
		UserAction = _action;

		//終了までの時間修正
		int time_difference = 720 / 
			(GameDecision.m_QuarterAtackNum[(int)GameDecision.m_Quarter] * 2);
		if (GameDecision.m_Quarter == StateTypes.QuarterType.OverTime)
		{
			time_difference = 300 / 
				(GameDecision.m_QuarterAtackNum[(int)GameDecision.m_Quarter] * 2);
		}
		int floatAmount = time_difference / 5;
		int ranVal = UnityEngine.Random.Range(-floatAmount, floatAmount);
		time = (time_difference * _decisionNum) + ranVal;

		if (GameDecision.m_Quarter == StateTypes.QuarterType.OverTime)
		{
			if (time > 300f)
			{
				time = 300f;
			}
		}
		else
		{
			if (time > 720f)
			{
				time = 720f;
			}
		}

		// 直前の得点状況
		OldUserPoint = GameDecision.m_UserScore;
		OldRaivalPoint = GameDecision.m_OpponentScore;


		SceneID = _setPlay.game_scene_id;
		SubSceneID = _setPlay.game_scene_subId;
		SceneTypeID = 0;
		// 最初この記述だったが、OF terminateで取得されるべきレコードだからここにするのでは
		// OF,DF terminateにするのであれば、record_gameで取得でOK
		offenseLastActionId = _setPlay.shoot_type_id;
	}
	
	/// <summary>
	/// ゲームシーンデータにオフェンスの勝利時のデータ設定
	/// </summary>
	/// <param name="_action">ユーザー攻防</param>
	/// <param name="_offenseId">OFプレイヤーID</param>
	/// <param name="_defenseId">DFプレイヤーID</param>
	/// <param name="_data">対象のセットプレイデータ</param>
	public void SetOffenseWin(StateTypes.ActionType _action,int _offenseId,int _defenseId,SetPlayData _data)//選手id   シュート種類
	{
		// The attacking side won. This is the user when the user was attacking, and the opponent
		// when the user was defending. Point comes straight from the set play's point value.
		Result = StateTypes.ResultType.User;
		if (_action == StateTypes.ActionType.Defense)
		{
			Result = StateTypes.ResultType.Opponent;
		}
		Point = (StateTypes.PointType)_data.point;
		Score = StateTypes.ScoreType.Normal;
		pointPlayerId = _offenseId;
		defeatPlayerId = _defenseId;
		// 攻撃側の終了アクションは決定で扱わないので、シュートタイプをここで入れてしまう
		offenseLastActionId = _data.shoot_type_id;
		// 攻撃側勝利なのでNormal
		EndPlay = StateTypes.EndPlayType.Normal;
	}
	
	/// <summary>
	/// ゲームシーンデータにディフェンスの勝利時のデータ設定
	/// </summary>
	/// <param name="_action">ユーザー攻防</param>
	/// <param name="_type">成功ステータスタイプ</param>
	/// <param name="_defenseId">DFプレイヤーID</param>
	/// <param name="_offenseId">OFプレイヤーID</param>
	public void SetDefenseWin(StateTypes.ActionType _action,ParamType _type,int _defenseId,int _offenseId)//選手id
	{
		// The defending side won with no points, so Point and Score keep whatever was there
		// before. The scene is a pass cut unless the winning stat was Dribble, which makes it a
		// steal.
		Result = StateTypes.ResultType.User;
		if (_action == StateTypes.ActionType.Offense)
		{
			Result = StateTypes.ResultType.Opponent;
		}
		pointPlayerId = _defenseId;
		defeatPlayerId = _offenseId;

		SceneTypeID = 5;
		EndPlay = StateTypes.EndPlayType.PassCut;
		offenseLastActionId = GameDecision.LAST_ACTION_NAME_PASS;
		defenseLastActionId = GameDecision.LAST_ACTION_NAME_PASSCUT;
		if (_type == ParamType.Dribble ) //ステータスがパス改めドリブルだったらドリブルに変更
		{
			SceneTypeID = 3;
			EndPlay = StateTypes.EndPlayType.Steal;
			offenseLastActionId = GameDecision.LAST_ACTION_NAME_DRIBBLE;
			defenseLastActionId = GameDecision.LAST_ACTION_NAME_STEEL;			
		}
	}

	/// <summary>
	/// ゲームシーンデータにリバウンドスティールでのディフェンス勝利時のデータ設定
	/// </summary>
	/// <param name="_action">ユーザー攻防</param>
	/// <param name="_defenseId">DFプレイヤーID</param>
	/// <param name="_offenseId">OFプレイヤーID</param>
	/// <param name="_shootId">シュートID</param>
	public void SetRebound(StateTypes.ActionType _action,int _defenseId,int _offenseId,int _shootId)
	{
		// The defense won by blocking the given shot. The shot id is kept as the offense's last
		// action so the scene can show it.
		Result = StateTypes.ResultType.User;
		if (_action == StateTypes.ActionType.Offense)
		{
			Result = StateTypes.ResultType.Opponent;
		}
		
		SceneTypeID = 7;
		EndPlay = StateTypes.EndPlayType.ShootBlock;
		
		pointPlayerId = _defenseId;
		defeatPlayerId = _offenseId;
		
		offenseLastActionId = _shootId;
		defenseLastActionId = GameDecision.LAST_ACTION_NAME_BLOCK;
	}
	
	/// <summary>
	/// ゲームシーンデータにフリースローでの勝負時のデータ設定
	/// </summary>
	/// <param name="_action">ユーザー攻防</param>
	public void SetFreeThrow(StateTypes.ActionType _action)
	{
		// Sets only Result, EndPlay and the offense action id. Points and FreeThrowIds are left to
		// the caller.
		Result = StateTypes.ResultType.User;
		if (_action == StateTypes.ActionType.Defense)
		{
			Result = StateTypes.ResultType.Opponent;
		}
		
		EndPlay = StateTypes.EndPlayType.FreeThrow;

		offenseLastActionId = GameDecision.LAST_ACTION_NAME_FREETHROW;
	}
	
	/// <summary>
	/// ゲームシーンデータにディフェンスの勝利→攻撃返しの勝利時のデータ設定
	/// </summary>
	/// <param name="_action">ユーザー攻防</param>
	/// <param name="_type">成功ステータスタイプ</param>
	public void SetDefenseCounter(StateTypes.ActionType _action,ParamType _type)//選手id
	{
		// The defending side won and scored two points on the counter. This is a pass-cut counter,
		// or a steal counter when the winning stat was Dribble.
		Result = StateTypes.ResultType.User;
		if (_action == StateTypes.ActionType.Offense)
		{
			Result = StateTypes.ResultType.Opponent;
		}
		Point = StateTypes.PointType.Two;
		Score = StateTypes.ScoreType.Revenge;
		
		EndPlay = StateTypes.EndPlayType.PassCutCounter;
		SceneTypeID = 6;

		if (_type == ParamType.Dribble ) //ステータスがパスからドリブルだったらドリブルに変更
		{
			EndPlay = StateTypes.EndPlayType.StealCounter;
			SceneTypeID = 4;
		}
		
		offenseLastActionId = GameDecision.LAST_ACTION_NAME_TO;
		defenseLastActionId = GameDecision.LAST_ACTION_NAME_COUNTER;
	}
	
	/// <summary>
	/// ゲームシーンデータにオフェンスリバウンドスティールの勝利時のデータ設定
	/// </summary>
	/// <param name="_action">ユーザー攻防</param>
	public void SetOffenseRebound(StateTypes.ActionType _action)
	{
		// The attacking side won by an offensive rebound and scored two points.
		Result = StateTypes.ResultType.User;
		if (_action == StateTypes.ActionType.Defense)
		{
			Result = StateTypes.ResultType.Opponent;
		}
		Point = StateTypes.PointType.Two;
		Score = StateTypes.ScoreType.Rebound;
		
		SceneTypeID = 2;
		EndPlay = StateTypes.EndPlayType.OffenseRebound;
		
		offenseLastActionId = GameDecision.LAST_ACTION_NAME_REBOUND;
	}
	
	/// <summary>
	/// ゲームシーンデータにディフェンスリバウンドスティールの勝利時のデータ設定
	/// </summary>
	/// <param name="_action">ユーザー攻防</param>
	public void SetDefenseRebound(StateTypes.ActionType _action)
	{
		// The defending side won by a defensive rebound. Point is not set here.
		Result = StateTypes.ResultType.User;
		if (_action == StateTypes.ActionType.Offense)
		{
			Result = StateTypes.ResultType.Opponent;
		}
		
		SceneTypeID = 1;
		EndPlay = StateTypes.EndPlayType.DefenseRebound;
		
		defenseLastActionId = GameDecision.LAST_ACTION_NAME_REBOUND;
	}

	/// <summary>
	/// 二人だしかのチェック
	/// </summary>
	/// <returns><c>true</c>, if put was checked, <c>false</c> otherwise.</returns>
	public bool CheckDoublePut()
	{
		// Depends on the declaration order of EndPlayType: every value declared after Normal_Dunk
		// counts as a double put.
		return EndPlay > StateTypes.EndPlayType.Normal_Dunk;
	}
}
