/*
 * Holds shared constants and lookup tables for the cut scene code: rim positions, quarter lengths,
 * uniform and court choices, position point ids, motion and gesture ids, control cut-scene types,
 * pattern tables and slow time scales. The two position arrays map a slot index to a point id. The
 * own array keeps the own-side points first, and the opponent array swaps the halves.
 * PatternIdList, PatternTotalList and PatternTypeList use the same 24 pattern ids. GetStableFrame
 * picks its value from the application's target frame rate.
 */
using UnityEngine;

public class CutSceneDefine
{
	public const float SHOT_CLOCK_MAX_TIME = 24.0f;		//24초
	/// <summary>
	/// The two rims share x and height and differ only in the sign of z.
	/// </summary>
	public static readonly Vector3 RIM_OPPONENT_POSITION = new Vector3(0, 3.0f, 10.5f);
	public static readonly Vector3 RIM_OWN_POSITION = new Vector3(0, 3.0f, -10.5f);

	//경기장 레이어 명
	public const string STADIUM_LAYER_NAME = "Stadium";

	public const int QUATER_MAX_MINUTE = 12;		// 4쿼터 12로 고정
	public const int QUATER_MAX_MINUTE_OVERTIME = 5;// 연장 5분으로 고정

	//유니폼 팀 리스트
	public const int QUEST_TEAM_HOME_UNIFORM = 1;
	public const int QUEST_TEAM_AWAY_UNIFORM = 2;
	public const int QUEST_AND_OWN_HOME_UNIFORM = 3;
	public const int QUEST_AND_OWN_AWAY_UNIFORM = 4;

	//코트 팀 리스트
	public const int QUEST_TEAM_HOME_COURT = 1;
	public const int QUEST_TEAM_AWAY_COURT = 2;

	//컷신 포인트 아이디
	public const int BASKET_POS_POINT_NONE = 0;
	/// <summary>
	/// Own points are 1 to 5 and opponent points 6 to 10, in the same role order. NONE and MAX
	/// bound the range, so a real point is greater than 0 and less than 11.
	/// </summary>
	public const int OWN_BASKET_POS_POINT_GUARD = 1;
	public const int OWN_BASKET_POS_SHOOTING_GUARD = 2;
	public const int OWN_BASKET_POS_SMALL_FORWARD = 3;
	public const int OWN_BASKET_POS_POWER_FORWARD = 4;
	public const int OWN_BASKET_POS_CENTER = 5;
	public const int OPPONENT_BASKET_POS_POINT_GUARD = 6;
	public const int OPPONENT_BASKET_POS_SHOOTING_GUARD = 7;
	public const int OPPONENT_BASKET_POS_SMALL_FORWARD = 8;
	public const int OPPONENT_BASKET_POS_POWER_FORWARD = 9;
	public const int OPPONENT_BASKET_POS_CENTER = 10;
	public const int BASKET_POS_POINT_MAX = 11;

	//플레이어 모션
	public const int PLAYER_MOTION_CATEGORY_NONE = 0;
	/// <summary>
	/// Categories are numbered 0 to 12.
	/// </summary>
	public const int PLAYER_MOTION_CATEGORY_IDLE = 1;
	public const int PLAYER_MOTION_CATEGORY_WALK = 2;
	public const int PLAYER_MOTION_CATEGORY_RUN = 3;
	public const int PLAYER_MOTION_CATEGORY_PASS = 4;
	public const int PLAYER_MOTION_CATEGORY_RECEIVE = 5;
	public const int PLAYER_MOTION_CATEGORY_DRIBBLE = 6;
	public const int PLAYER_MOTION_CATEGORY_SHOOT = 7;
	public const int PLAYER_MOTION_CATEGORY_DEFENCE = 8;
	public const int PLAYER_MOTION_CATEGORY_POSE = 9;
	public const int PLAYER_MOTION_CATEGORY_REBOUND = 10;
	public const int PLAYER_MOTION_CATEGORY_BLOCK = 11;
	public const int PLAYER_MOTION_CATEGORY_STEAL = 12;
	/// <summary>
	/// MAX is 20, not one past the last named category, so 13 to 19 have no name here.
	/// </summary>
	public const int PLAYER_MOTION_CATEGORY_MAX = 20;

	/// <summary>
	/// Hand types start at 1; 0 has no named value.
	/// </summary>
	public const int PLAYER_HAND_TYPE_RIGHT_HAND = 1;
	public const int PLAYER_HAND_TYPE_LEFT_HAND = 2;

	//플레이어 제스처 특정 모션 바꾸는 것
	public const int PLAYER_GESTURE_CATEGORY_NONE = 0;
	public const int PLAYER_GESTURE_CATEGORY_HEAD = 1;

	/// <summary>
	/// Gesture ids run 0 to 5, with 0 as none.
	/// </summary>
	public const int PLAYER_GESTURE_ID_NONE = 0;
	public const int PLAYER_GESTURE_ID_LOOK_AT_THE_BALL = 1;
	public const int PLAYER_GESTURE_ID_LOOK_AT_THE_PLAYER = 2;
	public const int PLAYER_GESTURE_ID_LOOK_AT_THE_RIM = 3;
	public const int PLAYER_GESTURE_ID_USE_ORIGIN_MOTION = 4;
	public const int PLAYER_GESTURE_ID_CUSTOM = 5;

	/// <summary>
	/// Index 0 holds -1, so indices 1 to 10 line up with the point ids and the array has
	/// BASKET_POS_POINT_MAX entries. Here each index maps to the same id, for example [3] gives 3.
	/// </summary>
	public static int[] OWN_ORIGIN_CUTSCENE_POSITION = new int[] { -1, OWN_BASKET_POS_POINT_GUARD, OWN_BASKET_POS_SHOOTING_GUARD, OWN_BASKET_POS_SMALL_FORWARD, OWN_BASKET_POS_POWER_FORWARD, OWN_BASKET_POS_CENTER, OPPONENT_BASKET_POS_POINT_GUARD
		, OPPONENT_BASKET_POS_SHOOTING_GUARD , OPPONENT_BASKET_POS_SMALL_FORWARD , OPPONENT_BASKET_POS_POWER_FORWARD , OPPONENT_BASKET_POS_CENTER };
	/// <summary>
	/// Same layout with the halves swapped: indices 1 to 5 give the opponent points 6 to 10, and
	/// indices 6 to 10 give the own points 1 to 5. For example, [2] gives 7 and [7] gives 2.
	/// </summary>
	public static int[] OPPONENT_ORIGIN_CUTSCENE_POSITION = new int[] { -1, OPPONENT_BASKET_POS_POINT_GUARD, OPPONENT_BASKET_POS_SHOOTING_GUARD, OPPONENT_BASKET_POS_SMALL_FORWARD, OPPONENT_BASKET_POS_POWER_FORWARD, OPPONENT_BASKET_POS_CENTER, OWN_BASKET_POS_POINT_GUARD
		, OWN_BASKET_POS_SHOOTING_GUARD , OWN_BASKET_POS_SMALL_FORWARD , OWN_BASKET_POS_POWER_FORWARD , OWN_BASKET_POS_CENTER };

	//컨트롤 컷신 타입
	public const int CONTROLL_CUT_SCENE_TYPE_ID_INTRO = 0;
	/// <summary>
	/// These ids are the indices into ControllCutSceneTypeName, so
	/// [CONTROLL_CUT_SCENE_TYPE_ID_PASS], which is [2], gives "Pass".
	/// </summary>
	public const int CONTROLL_CUT_SCENE_TYPE_ID_DRIBBLE = 1;
	public const int CONTROLL_CUT_SCENE_TYPE_ID_PASS = 2;
	public const int CONTROLL_CUT_SCENE_TYPE_ID_SHOOT = 3;

	/// <summary>
	/// Sub ids start at 1; no 0 value is named.
	/// </summary>
	public const int CONTROLL_CUT_SCENE_SUB_ID_2POINT = 1;
	public const int CONTROLL_CUT_SCENE_SUB_ID_3POINT = 2;

	//패턴 타입 아이디
	public const int PATTERN_ID_TYPE_ID_ORIGIN = 0;
	/// <summary>
	/// Type ids run 0 to 7. ORIGIN is 0 and is the only id without a result-pair meaning.
	/// </summary>
	public const int PATTERN_ID_TYPE_ID_REBOUND_FAIL = 1;			//리바운드 결과(수비팀 리바운드에 성공했을때의 시나리오)
	public const int PATTERN_ID_TYPE_ID_REBOUND_SUCCESS = 2;		//리바운드 결과(공격팀 리바운드에 성공했을때의 시나리오)
	public const int PATTERN_ID_TYPE_ID_DRIBBLE_FAIL = 3;			//드리블 결과(드리블에 실패했을때의 시나리오)
	public const int PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS = 4;		//드리블 결과(드리블에 성공했을때의 시나리오)
	public const int PATTERN_ID_TYPE_ID_PASS_FAIL = 5;				//패스 결과(패스에 실패했을때의 시나리오)
	public const int PATTERN_ID_TYPE_ID_PASS_SUCCESS = 6;			//패스 결과(패스에 성공했을때의 시나리오)
	public const int PATTERN_ID_TYPE_ID_BLOCK_FAIL = 7;				//블록 결과(블록에 실패했을때의 시나리오)

	/// <summary>
	/// Holds 24 ids: 1 to 21, then 1001 to 1003. The same 24 ids are the keys of PatternTotalList
	/// and PatternTypeList, so an id missing from a table's keys would fail that dictionary's
	/// indexer lookup.
	/// </summary>
	public static int[] PatternIdList = new int[]
	{ 1,  2,  3, 4, 5, 6, 7, 8, 9, 10,
	  11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
	  21,
	  1001, 1002, 1003
	};

	/// <summary>
	/// Each entry holds 1 alone or 1 and 2. Ids 7, 8, 13, 15, 16 and 18 to 21 and 1001 to 1003 have
	/// only 1. In PatternTypeList below, every entry begins with ORIGIN. Ids 1 to 21 also list both
	/// rebound types and BLOCK_FAIL, plus the dribble pair, the pass pair, or both (ids 3, 4, 11,
	/// 12). Ids 1001 to 1003 list ORIGIN alone.
	/// </summary>
	public static System.Collections.Generic.Dictionary<int, int[]> PatternTotalList = new System.Collections.Generic.Dictionary<int, int[]>
		{
			{ 1, new int[] {1, 2} },
			{ 2, new int[] {1, 2} },
			{ 3, new int[] {1, 2} },
			{ 4, new int[] {1, 2} },
			{ 5, new int[] {1, 2} },
			{ 6, new int[] {1, 2} },
			{ 7, new int[] {1, } },
			{ 8, new int[] {1, } },
			{ 9, new int[] {1, 2} },
			{ 10, new int[] {1, 2} },
			{ 11, new int[] {1, 2}},
			{ 12, new int[] {1, 2} },
			{ 13, new int[] {1} },
			{ 14, new int[] {1, 2} },
			{ 15, new int[] {1} },
			{ 16, new int[] {1} },
			{ 17, new int[] {1, 2} },
			{ 18, new int[] {1} },
			{ 19, new int[] {1} },
			{ 20, new int[] {1} },
			{ 21, new int[] {1} },
			{ 1001, new int[] {1} },
			{ 1002, new int[] {1} },
			{ 1003, new int[] {1} },
		};
	
	//Trigger_0 -> Trigger_1 -> Trigger_2 형태로 발동함, Trigger_2 발동하기 전까지 짧은 트리거 발동
	public static System.Collections.Generic.Dictionary<int, int[]> PatternTypeList = new System.Collections.Generic.Dictionary<int, int[]>
		{
			{ 1, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS,
							PATTERN_ID_TYPE_ID_BLOCK_FAIL} },
			{ 2, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL} },
			{ 3, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 4, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 5, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 6, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 7, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 8, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 9, new int[] {PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 10, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 11, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS,  
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 12, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 13, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 14, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 15, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 16, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS, 
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 17, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 18, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 19, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 20, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_PASS_FAIL, PATTERN_ID_TYPE_ID_PASS_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 21, new int[]{PATTERN_ID_TYPE_ID_ORIGIN, PATTERN_ID_TYPE_ID_REBOUND_FAIL, PATTERN_ID_TYPE_ID_REBOUND_SUCCESS,
							PATTERN_ID_TYPE_ID_DRIBBLE_FAIL, PATTERN_ID_TYPE_ID_DRIBBLE_SUCCESS, 
							PATTERN_ID_TYPE_ID_BLOCK_FAIL } },
			{ 1001, new int[] {PATTERN_ID_TYPE_ID_ORIGIN } },
			{ 1002, new int[] {PATTERN_ID_TYPE_ID_ORIGIN } },
			{ 1003, new int[] {PATTERN_ID_TYPE_ID_ORIGIN } },
		};

	//패턴 ID (시나리오)
	public const int SCENE_ID_FREETHROW_SUCCESS = 1001;				//자유투 성공시 발동되는 컷신
	/// <summary>
	/// These three scene ids equal the last three pattern ids, which in PatternTypeList carry
	/// ORIGIN alone.
	/// </summary>
	public const int SCENE_ID_FREETHROW_FAIL = 1002;				//자유투 실패시 발동되는 컷신
	public const int SCENE_ID_FREETHROW_FAIL_DFFENCE_REBOUND = 1003;//자유투 실패시 리바운드 컷신

	//컷신 타입 이름
	public static string[] ControllCutSceneTypeName = new[] { "Intro", "Dribble", "Pass", "Shoot" };

	//슬로우 타임 시간
	public const float CUT_SCENE_SLOW_TIME_SCALE = 0.05f;

	/// <summary>
	/// Both slow scales are below 1; this one is a fifth of CUT_SCENE_SLOW_TIME_SCALE.
	/// </summary>
	public const float CONTROLL_CUT_SCENE_SLOW_TIME_SCALE = 0.01f;

	/// <summary>
	/// Returns 38 only when Application.targetFrameRate is exactly 60. Any other setting, such as
	/// 30, 120 or Unity's default of -1, gets 25.
	/// </summary>
	public static float GetStableFrame()
	{
		if (Application.targetFrameRate == 60) {
			return 38.0f;
		} else {
			return 25.0f;
		}
	}
}
