/*
 * Manager for set plays, with helpers that read a set play's matchup slots by number. Slots 1 to 3
 * map to the of/df 1 to 3 fields and slot 4 maps to the rebound fields, while a boolean or an
 * ActionType picks the offensive or defensive column. The helpers that take a set play ID
 * dereference Get's result directly, so that ID must exist. GetSelfishData picks a random tactic-0
 * set play for a position.
 */
using System.Collections.Generic;

namespace DataBase
{
	public class SetPlays : ManagerBase<SetPlays,SetPlayData>
	{
		public SetPlays() : base( "set_plays", 1, "set_play_id" ) {}

		/// <summary>
		/// 戦術IDから、セットプレー'全体'リストを取得
		/// </summary>
		public static List<SetPlayData> GetSetPlayList( int _tacticsID )
		{
			// Results keep their AllData order, and an unknown tactic ID yields an empty list.
			List<SetPlayData> setPlayDataList = new List<SetPlayData>();

			foreach(var _data in SetPlays.AllData )
			{
				// 戦術IDが同じだったらリスト格納
				if( _tacticsID == _data.tactics_id )
				{
					setPlayDataList.Add( _data );
				}
			}
			return setPlayDataList;
		}

		public static int GetSceneId(int _id)
		{
			SetPlayData _data = Get (_id);
			return _data.game_scene_id;
		}

		/// <summary>
		/// Returns true when the next slot is used: for slot 1 when of2_position_id is nonzero, for
		/// slot 2 when of3_position_id is nonzero; slot 3 and any other number give false.
		/// </summary>
		public static bool CheckMatchUpData(int _setPlayId, int _matchUpNum )
		{
			bool ret = false;
			switch( _matchUpNum )
			{
			//MATCH_UP_1の時
			case 1:
				if( Get(_setPlayId).of2_position_id != 0 )//付き合いで、2つ目ないならリターン
				{
					ret = true;
				}
				break;

			case 2:
				if( Get(_setPlayId).of3_position_id != 0 )//付き合いで、なかったらリターン
				{
					ret = true;
				}
				break;

			case 3:
				//常にfalseでリターン
				ret = false;
				break;
			}

			return ret;
		}

		/// <summary>
		/// Counts the defensive slots 1 to 3 that have a nonzero position ID, leaving out rebound:
		/// df1=5, df2=0, df3=2 gives 2.
		/// </summary>
		public static int GetMatchUpCnt(int _setPlayId)
		{
			int cnt = 0;
			if( Get(_setPlayId).df1_position_id != 0 )
			{
				cnt++;
			}
			if( Get(_setPlayId).df2_position_id != 0 )
			{
				cnt++;
			}
			if( Get(_setPlayId).df3_position_id != 0 )
			{
				cnt++;
			}
			return cnt;
		}

		/// <summary>
		/// Slot numbers outside 1 to 4 return 0, the same value that marks an unused position.
		/// </summary>
		public static int GetMatchUpPositionId(int _setPlayId, int _matchUpNum, bool _offence = true)
		{
			SetPlayData data = Get(_setPlayId);
			int positionId = 0;
			switch( _matchUpNum )
			{
			case 1:
				positionId = data.of1_position_id;
				if( _offence==false )// /守備時はそちらを見る
				{
					positionId = data.df1_position_id;
				}
				break;
			case 2:
				positionId = data.of2_position_id;
				if( _offence==false )// /守備時はそちらを見る
				{
					positionId = data.df2_position_id;
				}
				break;
			case 3:
				positionId = data.of3_position_id;
				if( _offence==false )// /守備時はそちらを見る
				{
					positionId = data.df3_position_id;
				}
				break;
			case 4://ここで分別しておく
				positionId = data.of_rebound_position_id;
				if( _offence==false )// /守備時はそちらを見る
				{
					positionId = data.df_rebound_position_id;
				}
				break;
			}
			return positionId;
		}

		public static int GetMatchUpParamId(int _setPlayId, int _matchUpNum, GameDecisions.StateTypes.ActionType _action = GameDecisions.StateTypes.ActionType.Offense)
		{
			SetPlayData data = Get(_setPlayId);
			int paramId = 0;
			switch( _matchUpNum )
			{
			case 1:
				paramId = data.of1_param_id;
				if( _action==GameDecisions.StateTypes.ActionType.Defense )
				{
					paramId = data.df1_param_id;
				}

				break;
			case 2:
				paramId = data.of2_param_id;
				if( _action==GameDecisions.StateTypes.ActionType.Defense )
				{
					paramId = data.df2_param_id;
				}
				break;
			case 3:
				paramId = data.of3_param_id;
				if( _action==GameDecisions.StateTypes.ActionType.Defense )
				{
					paramId = data.df3_param_id;
				}
				break;
			// Slot 4 ignores the row and yields parameter ID 5 for both sides.
			case 4:
				//ここで分別しておく
				paramId = 5;
				if( _action==GameDecisions.StateTypes.ActionType.Defense )
				{
					paramId = 5;
				}
				break;
			}

			return paramId;
		}

		// スキルテーブル取得
		public static int GetSkilTableId(int _setPlayId, int _desidNum, bool _offence)
		{
			// Same slot mapping as the position helpers, with slot 4 reading the rebound skill set
			// groups; other numbers give 0.
			int skillId = 0;

		SetPlayData data = Get(_setPlayId);

			switch( _desidNum )
			{
			//MATCH_UP_1の時
			case 1:
				if( _offence )
				{
					skillId = data.of1_skill_set_group_id;
				}else{
					skillId = data.df1_skill_set_group_id;

				}

				break;
			//MATCH_UP_2の時
			case 2:
				if( _offence )//攻撃時
				{
					skillId = data.of2_skill_set_group_id;
				}else{
					skillId = data.df2_skill_set_group_id;
				}
				break;
			//MATCH_UP_3の時
			case 3:
				if( _offence )//攻撃時
				{
					skillId = data.of3_skill_set_group_id;
				}else{
					skillId = data.df3_skill_set_group_id;
				}
				break;

			case 4:
				if( _offence )
				{
					skillId = data.of_rebound_skill_set_group_id;
				}else{
					skillId = data.df_rebound_skill_set_group_id;

				}
				break;
			}
			return skillId;
		}
		
		// わがまま取得用：わがままデータにランダムで返さないといけない
		public static SetPlayData GetSelfishData(int _positionId)
		{
			//戦術id=0が確定。
			//なので0のみ取得

			// 戦術id0のみ探す
			List<SetPlayData> setPlayDataList = new List<SetPlayData>();
			// The scan stops at the first row whose tactics_id is not 0, so only a leading run of
			// tactic-0 rows in AllData order is collected.
			foreach( DataBase.SetPlayData _cellData in DataBase.SetPlays.AllData )
			{
				if( _cellData.tactics_id == 0 )
				{
					setPlayDataList.Add( _cellData );
				}else{
					//戦術id=0のみを探しているからbreakでいい
					break;
				}
			}

			// positionIdが同じもの探す
			List<SetPlayData>  _retDataList = new List<SetPlayData>();
			foreach( DataBase.SetPlayData _cellData in setPlayDataList )
			{
				if( _cellData.of1_position_id == _positionId )
				{
					_retDataList.Add( _cellData );
				}
			}

			// The int overload of Range excludes the maximum, giving an index from 0 to Count-1,
			// so at least one collected row must have of1_position_id equal to the position.
			int rand = UnityEngine.Random.Range(0, _retDataList.Count);
		
			return _retDataList[rand];
		}

	}
}
