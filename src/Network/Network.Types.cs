/*
 * Types for talking to the game server: a serializable award item, the Command list whose Url
 * attributes give each request's path, the StatusCode numbers a response can carry, and enums for
 * entry, friendship and error states plus a paging interface. Command and ErrorType end in a Kind
 * member whose ordinal equals the count of members before it. StatusCode values are all written
 * out, while the other enums count up from their first value.
 */
namespace Network
{
	using Popups;

	using JsonSerializable = JsonFx.Json.JsonSerializableAttribute;

	/// <summary>
	/// Marked for JsonFx, which by default uses member names as keys, so item_id and cnt keep their
	/// snake-case spelling; renaming a field changes the key it reads and writes.
	/// </summary>
	[JsonSerializable]
	public struct ChampionshipEntryAwardItem
	{
		public int item_id;
		public int cnt;
	}

	

	
	#region サーバー通信用enum

	/// <summary>サーバーリクエストタイプ</summary>
	public enum Command
	{
		/// <summary>
		/// Each Url attribute holds that request's path, written without a leading slash. Members
		/// take implicit ordinals from 0 (AppCheckMaintenance is 0, UserLogin is 3), so declaration
		/// order, not the path, fixes each value.
		/// </summary>
		[Url ("app/check_maintenance_state")]
		AppCheckMaintenance,

		[Url ("app/get_master_data")]
		AppGetMasterData,

		[Url("app/get_operation_data")]
		AppGetOperationData,
		
		[Url("user/login")]
		UserLogin,

		[Url("user/get_special_login_bonuses")]
		UserGetSpecialLoginBonuses,
		
		[Url("user/sign_up")]
		UserSignUp,
		
		[Url("user/get")]
		UserGet,

		[Url("user/get_other")]
		UserGetOther,
		
		[Url("user/set")]
		UserSet,
		
		[Url("user/get_points")]
		UserGetPoints,
		
		[Url("user/set_tutorial_state")]
		UserSetTutorialState,
		
		[Url("user/save_misp_connection")]
		UserSaveMispConnection,
		
		[Url("user/get_misp_user")]
		UserGetMispUser,
		
		[Url("user/change_device")]
		UserChangeDevice,

		[Url("user/save_sns_connection")]
		UserSaveSnsConnection,

		[Url("user/get_counts")]
		UserGetCounts,

		/// <summary>
		/// Its path uses its own pre_open_campaign segment rather than user, though it sits among
		/// the user commands.
		/// </summary>
		[Url("pre_open_campaign/receive_by_misp_connect")]
		PreOpenCampaignReceiveByMispConnect,

		[Url("team/get_user_teams")]
		TeamGetUserTeams,
		
		[Url("team/save_user_team")]
		TeamSaveUserTeam,
		
		[Url("team/delete_user_team")]
		TeamDeleteUserTeam,
		
		[Url("player/update_parameters")]
		PlayerUpdateParameters,

		[Url("player/sell")]
		PlayerSell,

		[Url("player/recovery_tiredness")]
		PlayerRecoveryTiredness,

		[Url("training/save_all_training")]
		TrainingSaveAllTraining,

		[Url("training/save_personal_training_auto")]
		TrainingSavePersonalTrainingAuto,

		[Url("training/begin_personal_training")]
		TrainingBeginPersonalTraining,
		
		[Url("training/save_personal_training")]
		TrainingSavePersonalTraining,

		[Url("training/get_personal_training")]
		TrainingGetPersonalTraining,
		
		[Url("draft/get")]
		DraftGet,
		
		[Url("draft/play")]
		DraftPlay,

		[Url("draft/get_histories")]
		DraftGetHistories,
		
		[Url("breakthrough/use_player")]
		BreakthroughUsePlayer,
		
		[Url("breakthrough/use_item")]
		BreakthroughUseItem,
		
		[Url("user_item_stack/get_list")]
		UserItemStackGetList,

		[Url("user_item_stack/recover_point_by_item")]
		UserItemStackRecoverPointByItem,

		[Url("user_item_stack/reset_player_params_by_item")]
		UserItemStackResetPlayerParamsByItem,
		
		[Url("user_item_stack/sell")]
		UserItemStackSell,
		
		[Url("user_item_stack/level_up_by_item")]
		UserItemStackLevelUpByItem,

		[Url("user_item_stack/add_exp_by_item")]
		UserItemStackAddExpByItem,

		[Url("delivery_box/get_item_list")]
		DeliveryBoxGetItemList,

		[Url("delivery_box/get_item_history")]
		DeliveryBoxGetItemHistory,

		[Url("delivery_box/receive_item")]
		DeliveryBoxReceiveItem,

		[Url("delivery_box/sell_item")]
		DeliveryBoxSellItem,

		[Url("delivery_box/get_player_list")]
		DeliveryBoxGetPlayerList,

		[Url("delivery_box/get_player_history")]
		DeliveryBoxGetPlayerHistory,

		[Url("delivery_box/receive_player")]
		DeliveryBoxReceivePlayer,

		[Url("delivery_box/sell_player")]
		DeliveryBoxSellPlayer,

		ChampionshipGet,
		[Url("championship/get_list")]
		ChampionshipGetList,
		
		[Url("championship/get_detail")]
		ChampionshipGetDetail,
		
		[Url("championship/get_rank")]
		ChampionshipGetRank,
		
		[Url("championship/entry")]
		ChampionshipEntry,
		
		[Url("championship/get_entry_teams")]
		ChampionshipGetEntryTeams,
		
		[Url("championship/get_match_opponent")]
		ChampionshipGetMatchOpponent,
		
		[Url("championship/begin_match")]
		ChampionshipBeginMatch,
		
		[Url("championship/save_match")]
		ChampionshipSaveMatch,
		
		[Url("championship/get_ranking")]
		ChampionshipGetRanking,
		
		[Url("championship/get_award")]
		ChampionshipGetAward,

		[Url("championship/get_stats_ranking")]
		ChampionshipGetStatsRanking,
		
		[Url("championship/get_match_schedule")]
		ChampionshipGetMatchSchedule,
		
		/// <summary>
		/// The friendly and unfriendly match commands use two-level paths under training/, and the
		/// two blocks mirror each other action for action.
		/// </summary>
		[Url("training/friendly_match/get_opponents")]
		TrainingFriendlyMatchGetOpponents,
		
		[Url("training/friendly_match/get_opponent_team")]
		TrainingFriendlyMatchGetOpponentTeam,
		
		[Url("training/friendly_match/begin_match")]
		TrainingFriendlyMatchBeginMatch,
		
		[Url("training/friendly_match/save_match")]
		TrainingFriendlyMatchSaveMatch,
		
		[Url("training/friendly_match/get_results")]
		TrainingFriendlyMatchGetResults,

		[Url("training/unfriendly_match/get_opponents")]
		TrainingUnfriendlyMatchGetOpponents,
		
		[Url("training/unfriendly_match/get_opponent_team")]
		TrainingUnfriendlyMatchGetOpponentTeam,
		
		[Url("training/unfriendly_match/begin_match")]
		TrainingUnfriendlyMatchBeginMatch,
		
		[Url("training/unfriendly_match/save_match")]
		TrainingUnfriendlyMatchSaveMatch,
		
		[Url("training/unfriendly_match/get_results")]
		TrainingUnfriendlyMatchGetResults,
		
		[Url("friend/get_list")]
		FriendGetList,
		
		[Url("friend/search_by_team")]
		FriendSearchByTeam,
		
		[Url("friend/propose")]
		FriendPropose,
		
		[Url("friend/withdraw")]
		FriendWithDraw,
		
		[Url("friend/accept")]
		FriendAccept,
		
		[Url("friend/decline")]
		FriendDecline,
		
		[Url("friend/cancel")]
		FriendCancel,
		
		[Url("greeting/send")]
		GreetingSend,
		
		[Url("greeting/get_list")]
		GreetingGetList,
		
		[Url("quest/get")]
		QuestGet,

		[Url("quest/begin_match")]
		QuestBeginMatch,
		
		[Url("quest/save_match")]
		QuestSaveMatch,

		[Url("quest/get_ranking")]
		QuestGetRanking,
		
		[Url("quest/get_complete")]
		QuestGetComplete,

		[Url("special_match/get")]
		SpecialMatchGet,
		
		[Url("special_match/begin_match")]
		SpecialMatchBeginMatch,
		
		[Url("special_match/save_match")]
		SpecialMatchSaveMatch,
		
		[Url("raid/begin_match")]
		RaidBeginMatch,
		
		[Url("raid/save_match")]
		RaidSaveMatch,
		
		[Url("gacha/play")]
		GachaPlay,
		
		[Url("gacha/get_histories")]
		GachaGetHistories,
		
		[Url("shop/get_info")]
		ShopGetInfo,
		
		[Url("shop/purchase_item")]
		ShopPurchaseItem,
		
		[Url("shop/get_purchase_history")]
		ShopGetPurchaseHistory,
		
		/// <summary>
		/// Store-specific requests come as separate commands per platform, each with its own path
		/// suffix (ios, android, mycard).
		/// </summary>
		[Url("shop/get_info_iap_ios")]
		ShopGetInfoIapIos,
		
		[Url("shop/get_info_iap_android")]
		ShopGetInfoIapAndroid,

		[Url("shop/get_info_iap_mycard")]
		ShopGetInfoIapMyCard,
		
		[Url("shop/add_iap_point_ios")]
		ShopAddIapPointIos,
		
		[Url("shop/add_iap_point_android")]
		ShopAddIapPointAndroid,
		
		[Url("shop/get_iap_history")]
		ShopGetIapHistory,
		
		[Url("shop/purchase_player_count")]
		ShopPurchasePlayerCount,

		[Url("shop/get_iap_point_balance")]
		ShopGetIapPointBalance,

		/// <summary>
		/// The SoftWorld pair splits its purchase flow into a prepare path and a status-check path.
		/// </summary>
		[Url("shop/prepare_iap_point_softworld")]
		ShopPrepareIapPointSoftWorld,

		[Url("shop/check_iap_point_status_softworld")]
		ShopCheckIapPointStatusSoftWorld,
		
		[Url("mission/get")]
		MissionGet,
		
		[Url("mission/achieve")]
		MissionAchieve,
		
		/// <summary>
		/// RaidGetRanking sits apart from RaidBeginMatch and RaidSaveMatch; its ordinal is 106,
		/// while those two are 87 and 88.
		/// </summary>
		[Url("raid/get_ranking")]
		RaidGetRanking,

		/// <summary>
		/// The member name drops the marketing segment that the path carries.
		/// </summary>
		[Url("marketing/offer_board/get_scn")]
		OfferBoardGetScn,

		/// <summary>
		/// The debug commands share the enum with the rest, so adding or removing one shifts the
		/// ordinals of the change-device commands below and of Kind.
		/// </summary>
		[Url ("debug/add_team_point")]
		DebugAddTeamPoint,

		[Url ("debug/add_item")]
		DebugAddItem,

		[Url ("debug/add_player")]
		DebugAddPlayer,

		[Url ("debug/add_iap_point")]
		DebugAddIapPoint,

		/// <summary>
		/// The HK change-device commands have paths under user/, next to UserChangeDevice by path
		/// but not by ordinal: they are 112 and 113, while UserChangeDevice is 13.
		/// </summary>
		[Url ("user/change_device_prepare_hk")]
		ChangeDevicePrepareHK,

		[Url ("user/change_device_hk")]
		ChangeDeviceHK,
		
		/// <summary>
		/// Kind is 114, one past ChangeDeviceHK at 113, and equals the number of commands declared
		/// above it, ChampionshipGet included; it names no request and has no Url.
		/// </summary>
		Kind,

	};
	
	/// <summary>
	/// Values are grouped by area in blocks of a hundred (2xx user, 3xx player, 4xx draft and so
	/// on). Codes from 10000 up hold the groups headed as tool, purchase-system, framework and
	/// Network.cs control, and the last few sit far higher. Success is 0, so default(StatusCode) is
	/// Success; the "none" marker is Non at 10000.
	/// </summary>
	public enum StatusCode
	{
		// Common
		Success = 0,										// 成功

		UNKNOWN_ERROR = 1,									// 不明なエラー
		REQUEST_TIMEOUT = 2,								// リクエストタイムアウト
		INVALID_ARGUMENT = 3,								// リクエスト引数不正
		DATABASE_ERROR = 4,									// データベースエラー
		INVALID_ENVIRONMENT = 5,							// 実行環境不正

		// リクエスト共通
		INVALID_JSON = 101,									// JSON解析エラー
		SESSION_ERROR = 102,								// セッションエラー
		INVALID_REQUEST_HASH = 103,							// リクエストハッシュ不一致
		INVALID_MASTERDATA = 104,							// マスターデータハッシュ不一致
		UNSUPPORTED_LANGUAGE = 105,							// サポート外の言語指定

		// ユーザー共通
		USER_NOT_FOUND = 201,								// ユーザーが見つからない
		USER_ALREADY_EXISTS = 202,							// ユーザーがすでに存在する
		WRONG_UUID = 203,									// UUID不一致
		INSUFFICIENT_POINT = 204,							// 購入ポイント不足
		POINT_ALREADY_FULL = 205,							// 購入ポイント上限
		INSUFFICIENT_TEAM_POINT = 206,						// TeamPoint不足
		TOO_MUCH_TEAM_POINT = 207,							// 取得可能TeamPoint超え
		MAX_PLAYER_CNT = 208,								// 選手保有上限数超え
		MAX_BUY_PLAYER_CNT = 209,							// 選手購入上限数超え
		USER_BANNED = 210,									// BANされたユーザー
		INCLUDE_NG_WORD = 211,								// NG_WORD


		//Change_Device 
		CHANGE_DEVICE_PREPARE_HK_PW_NG = 251,
		/// <summary>
		/// With the 251 code above, the change-device codes split by step: 251 carries the PREPARE
		/// name of Command.ChangeDevicePrepareHK, and 261 to 263 match Command.ChangeDeviceHK,
		/// telling apart a failure of both ID and password, of the ID only, or of the password
		/// only.
		/// </summary>
		CHANGE_DEVICE_HK_ID_AND_PW_NG = 261,
		CHANGE_DEVICE_HK_ID_NG = 262,
		CHANGE_DEVICE_HK_PW_NG = 263,

		
		// 選手
		LIMIT_MAX_RARITY = 301,								// 最大限界突破回数超え
		PLAYER_NOT_FOUND = 302,								// 選手が見つからない
		USER_PLAYER_COUNT_FULL = 303,						// 所持選手数超え
		PLAYER_NOT_FOR_SALE = 304,							// 販売していない選手
		USER_PLAYER_NOT_FOUND = 305,						// ユーザー所持選手が存在しない
		USER_TEAM_NOT_FOUND = 306,							// ユーザーチームが存在しない
		USER_TACTICS_NOT_FOUND = 307,						// ユーザー作戦情報が存在しない
		DUPLICATE_PLAYER_ID = 308,							// 選手の重複
		DUPLICATE_USER_PLAYER_ID = 309,						// ユーザー選手の重複
		INSUFFICIENT_BONUS_POINT = 310,						// ボーナスポイント不足
		PALAMETER_FULL = 311,								// 規定以上のパラメータ
		KEYMAN_NOT_FOUND = 312,								// キーマンが存在しない
		USER_PLAYER_ID_NOT_SET = 313,						// ユーザ所持選手ID未設定
		USER_PLAYER_MAX_LEVEL = 314,						// ユーザー所持選手の最大レベル
		MAX_BREAKTHROUGH_STEP = 315,						// 最大限界突破回数到達済み
		DIFFERENT_PLAYER_ID = 316,							// プレイヤーが一致しない
		BIG_BREAKTHROUGH_STEP = 317,						// 大幅な潜在値アップ
		CHAMPIONSHIP_TEAM_ENTRY = 318,						// チャンピオンシップのエントリー選手編集不可
		USER_TEAM_ENTRY = 319,								// チーム編成中の進化不可
		USER_PLAYER_STATE_INVALID = 320,					// ユーザー選手の利用不可(IsKeepってやつです)
		NOT_LEVEL_UP_SKILLS = 321,							// 選手スキルのレベルアップ不可
		PLAYTER_TIREDNESS_NOT_RECOVERY = 322,				// 選手の疲労回復なし

		// ドラフト
		INVALID_DRAFT_GROUP = 401,							// 不正なドラフトグループ
		INVALID_REQUEST_PRICE = 402,						// リクエスト金額が不正
		UNKOWN_PAYMENT_TYPE = 403,							// 不明な支払いタイプ
		NOT_ENOUGH_POINT = 404,								// ポイント不足
		INVALID_REQUEST_PLAY_CNT = 405,						// 不正なリクエストプレイ回数

		// チャンピオンシップ
		INVALID_SCHEDULE = 501,								// 不正なスケジュール
		NO_CHAMPIONSHIP_ENTRY = 502,						// チャンピオンシップにエントリーされていない
		INVALID_OPPONENT_USER = 503,						// 不正な対戦相手
		INVALID_MATCH_SCORE = 504,							// 不正なマッチスコア
		MATCH_SCHEDULE_NOT_FOUNT = 505,						// マッチスケジュールなし
		OVER_MATCH_COUNT = 506,								// 最大[層別リーグ/トーナメント]試合回数超え
		CHAMPIONSHIP_DECISION_RANKING = 507,				// ランキング確定済み
		INVALID_ENTRY_TEAM_REGULATION = 508,				// エントリー可能なチーム編成が不正(補欠登録されていない等々)

		// トレーニング
		TRAINING_SCALE_LOCK = 601,							// まだ解放されていない規模
		TRAINING_LOCK = 602,								// まだ解放されていないトレーニング
		OVER_MAX_SCORE = 603,								// ゲーム内得点が上限値を超えてる

		// ショップ
		SHOP_ITEM_NOT_FOUND = 701,							// ショップ商品が無い
		SHOP_ITEM_NOT_FOR_SALE = 702,						// 販売していない商品
		ALREADY_PURCHASE_AVATER = 703,						// 販売済み課金php->日課スだったのに
		WRONG_SHOP_CATEGORY_ID = 704,						// 誤ったショップ商品カテゴリ
		WRONG_SHOP_ITEM_PRICE = 705,						// 誤ったショップ商品の価格

		// アイテム
		USER_ITEM_NOT_FOUND = 801, 							// アイテムが無い
		WRONG_CATEGORY_ID = 802, 							// 誤ったカテゴリ
		INSUFFICIENT_ITEM_CNT = 803, 						// 所持アイテム数不足
		ITEM_NOT_FOUND = 804, 								// アイテムが無い
		ITEM_NOT_FOR_SALE = 805, 							// 販売していないアイテム
		WRONG_EFFECT_ID = 806, 								// 誤ったエフェクト効果
		ITEM_UNAVAILABLE = 807,			 					// 使用できないアイテム
		ITEM_EXPIRED = 808,			 						// 期限切れのアイテム

		// 配達ボックス
		INSUFFICIENT_PAGE = 901, 							// 取得対象のページが存在しない
		ALREADY_RECEIVED_OR_SOLD = 902, 					// 取得済みまたは売却済み
		USER_ITEM_TYPE_COUNT_FULL = 903,					// アイテム種類所持数を超えた場合
		USER_ITEM_STACK_COUNT_FULL = 904,					// アイテムスタック所持数を超えた場合
		USER_BOX_ITEM_NOT_FOUND = 905,						// ユーザ配達アイテムが無い
		USER_BOX_PLAYER_NOT_FOUND = 906,					// ユーザ配達選手が無い
		USER_DELIVERY_BOX_EXPIRES_RECEIVE = 907,			// ユーザー配達ボックスの有効期限が切れたアイテムを受け取る

		// トランザクション
		USER_TRANSACTION_NOT_FOUND = 1001, 					// 存在しないトランザクションID
		TRANSACTION_STATE_INVALID = 1002, 					// 不正なトランザクション状態
		TRANSACTION_TYPE_NOT_FOUND = 1003, 					// 指定のタイプのトランザクションが見つからない

		// 交友
		INVALID_FRIENDSHIP_ACTION = 1101, 					// 不正な交友アクション
		INVALID_FRIENDSHIP_STATE = 1102, 					// 不正な交友状態
		FRIENDSHIP_NOT_FOUND = 1103, 						// 交友が存在しない
		FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED = 1104, 		// 交友成立数超過
		TARGET_FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED = 1105, 	// 対象の交友成立数超過
		FRIENDSHIP_PROPOSING_COUNT_MAX_EXCEEDED = 1106, 	// 交友申請数超過
		TARGET_FRIENDSHIP_PROPOSED_COUNT_MAX_EXCEEDED = 1107, 	// 対象の交友申請数超過
		BAN_COUNT_MAX_EXCEEDED = 1108, 						// 交友禁止数超過
		/// <summary>
		/// The friendship codes skip from 1108 to 1111, and the run 1111 to 1116 holds the
		/// already-in-state and ban states.
		/// </summary>
		FRIENDSHIP_ALREADY_PROPOSING = 1111, 				// 交友申請中
		FRIENDSHIP_ALREADY_PROPOSED = 1112, 				// 交友申請済み
		FRIENDSHIP_ALREADY_ACCEPTED = 1113, 				// すでに交友成立
		FRIENDSHIP_NOT_PROPOSING = 1114, 					// 交友申請中でない
		FRIENDSHIP_BANNING = 1115, 							// 交友禁止中
		FRIENDSHIP_BANNED = 1116, 							// 交友禁止済み

		// 親善試合
		FRIENDLY_MATCH_COUNT_EXHAUSTED = 1201, 				// 親善試合回数上限
		INVALID_FRIENDLY_MATCH_OPPONENT = 1202, 			// 親善試合の不正な対戦相手
		FRIENDLY_MATCH_ALREADY_DONE = 1203, 				// 親善試合実施済み
		FRIENDLY_MATCH_RECOVERPOINT_OVER = 1204, 			// 親善試合回復ポイント上限
		
		// クエスト
		INVALID_QUEST_TYPE = 1301, 							// 不正なクエストタイプ（ユーザー通信用）
		QUEST_NOT_FOUND = 1302, 							// クエスト情報が無い
		QUEST_GROUP_NOT_FOUND = 1303, 						// クエストグループが無い
		QUEST_GROUP_LOCK = 1304, 							// クエストグループアンロックされていない
		QUEST_LOCK = 1305, 									// クエストアンロックされていない
		USER_QUEST_NOT_FOUND = 1306, 						// ユーザークエスト情報が無い
		USER_QUEST_GROUP_NOT_FOUND = 1307, 					// ユーザークエストグループが無い
		QUEST_WEEKLY_SCHEDULE_NOT_FOUND = 1308, 			// クエスト週間スケジュールが無い
		QUEST_MONTHLY_SCHEDULE_NOT_FOUND = 1309, 			// クエスト月間スケジュールが無い
		QUEST_WEEKLY_SCHEDULE_STATUS_NOT_FOUND = 1310, 		// クエスト週間スケジュール状態が見つからない
		QUEST_MONTHLY_SCHEDULE_STATUS_NOT_FOUND = 1311, 	// クエスト月間スケジュール状態が見つからない
		QUEST_DECISION_RANKING = 1312, 						// ランキング確定済み
		
		// 特別クエスト
		SPECIAL_QUEST_NOT_OPEN = 1313, 						// 特別クエストがオープンしていない
		/// <summary>
		/// Together with 1313 above, the special-quest codes continue the 13xx quest numbering at
		/// 1313 to 1315 instead of opening a block of their own.
		/// </summary>
		INVALID_USER_QUEST_MONTLY_SCHEDULE_STATUS = 1314, 	// ユーザ配信月間の状態が不正
		USER_QUEST_MONTLY_RESULT_NOT_FOUND = 1315, 			// ユーザー月間クエスト情報が無い

		/// <summary>
		/// HTTP_REQUEST_ERROR opens the 14xx block at 1401; the purchase-management codes continue
		/// it from 1402, and the store codes start at 1421 and 1441.
		/// </summary>
		HTTP_REQUEST_ERROR = 1401, 							// HTTPリクエスト失敗

		// 購入管理
		PURCHASE_INFO_ALREADY_REGISTER = 1402,				// すでに登録済み
		PURCHASE_INFO_NOT_FOUND = 1403,						// 購入情報が存在しない
		TRANSACTION_ID_NOT_FOUND = 1404, 					// 取引情報上のトランザクションIDが存在しない
		PRODUCT_ID_NOT_FOUND = 1405, 						// 取引情報上のプロダクトIDが存在しない
		IAP_POINT_CONSUME_REASON_NOT_FOUND = 1406, 			// IAPポイント消費用途が正しくない
		IAP_POINT_INSUFFICIENCY = 1407, 					// 課金ポイントが足りない
		SHOP_IAP_POINT_NOT_FOUND = 1408, 					// ショップのIAPポイントが見つからない

		// App Store連携
		APP_STORE_CONNECTION_ERROR = 1421, 					// App Store接続エラー
		RECEIPT_NOT_FOUND = 1422, 							// レシートが見つからないか不正なレシート
		
		// GooglePlay
		GOOGLE_PLAY_CONNECTION_ERROR = 1441, 				// GooglePlayへ接続エラー
		SIGNATURE_VERICATION_FAILED = 1442, 				// Android：署名検証失敗
		ACCESS_TOKEN_UNUSABLE = 1443, 						// Android：アクセストークン利用不可
		PAYLOAD_VERIFICATION_FAILED = 1444, 				// Android：payloadの検証失敗
		PURCHASE_INFO_NOT_COLLATION = 1445, 				// Android：購入情報と引換券情報が一致しない
		IAP_ITEM_ALREADY_CONSUMED = 1446, 					// Android：すでに消費済み
		IAP_ITEM_ALREADY_CANCELED = 1447, 					// Android：払い戻し済み
		
		// 認証
		INVALD_MISP_STATUS_CODE = 1601, 					// 認証エラーのステイタスコード
		MISP_USER_NOT_FOUND = 1602, 						// 認証ユーザーが見つからない
		INVALD_MISP_TOKEN = 1603, 							// 認証トークンが不正

		// SPECIAL MATCH
		INVALID_SPECIAL_MATCH_TYPE = 1701, 					// 不正な特殊試合タイプ
		SPECIAL_MATCH_NOT_FOUND = 1702, 					// 特殊試合が見つからない
		SPECIAL_MATCH_GROUP_LOCK = 1704, 					// 特殊試合グループがLOCKされている
		SPECIAL_MATCH_LOCK = 1705, 							// 特殊試合がLOCKされている
		SPECIAL_MATCH_NOT_OPEN = 1713, 						// 特殊試合がオープンしていない

		// ガチャ
		GACHA_NOT_OPEN = 1801, 								// ガチャがオープンしていない
		
		// レイド
		RAID_GROUP_NOT_OPEN = 1904, 						// レイドグループが解放されていない
		USER_RAID_EXPIRES_OF_DEADLINE = 1905, 				// 参加の期限が切れている
		
		// Administration area
		ADMIN_USER_NOT_FOUND = 8001, 						// 運営画面の管理ユーザーが見つからない場合
		ADMIN_AUTHENTICATION_ERROR = 8002, 					// 運営画面の管理ユーザー認証失敗
		ADMIN_AUTHORIZATION_ERROR = 8003, 					// 運営画面の認可エラー
		ADMIN_OPERATION_NOT_ALLOWED = 8004, 				// 運営画面の操作が許可されない場合

		// Maintenance
		MAINTENANCE_ALL = 9000, 							// メンテナンス中
		/// <summary>
		/// The maintenance codes sit at 9000 and 9001, above the admin 8xxx codes and below the
		/// 10000 range.
		/// </summary>
		MAINTENANCE_ALL_EMERGENCY = 9001, 					// メンテナンス中（緊急メンテ用ステータスコード）

		// Toolの制御用
		Non = 10000, 										// なし
		/// <summary>
		/// In this group the Nothing and Wrong pairs differ by one: NothingStatusCode 11100 with
		/// WrongStatusCode 11101, and NothingServerTime 11110 with WrongServerTime 11111.
		/// </summary>
		DebugForceError = 10100, 							// デバッグ用に強制的に出すエラー
		NothingHtml = 11000, 								// Htmlが空
		WrongJson = 11010, 									// Jsonが不正(パース失敗)
		NothingStatusCode = 11100, 							// ステータスコードが空
		WrongStatusCode = 11101, 							// ステータスコードが不正(不正な数値)
		NothingServerTime = 11110, 							// サーバー時間が空
		WrongServerTime = 11111, 							// サーバー時間が不正
		
		// 購入システムのエラー 
		PurchaseCancel = 11401, 							// ユーザーによる購入キャンセル
		PurchaseFailed = 11402, 							// 購入自体の失敗（各store execption)
		PurchaseAlready = 11403, 							// 買い占め・二重入力
		
		// フレームワークの制御用
		ServerTimeOverGapError = 12000, 					// サーバー時間と端末時間の差異が出すぎている場合
		FrameTimeBackError = 12010, 						// フレーム処理の内部時間が戻ってしまった場合
		NothingMasterDataHash = 13000, 						// マスターデータハッシュが空
		NothingOperationDataHash = 13001, 					// 運営データハッシュが空

		// Network.cs
		NetworkManagerError = 19999, 						// NetworkManager空

		// softworld
		SoftWorldWrongConfig = 80001, 						// （ソフトワールド）Config不正によるオブジェクト初期化失敗
		/// <summary>
		/// The SoftWorld codes sit in the 80000 range, apart from every other block.
		/// </summary>
		softWorldUnexpectedResults = 80002, 				// （ソフトワールド）予期せぬ結果

		//チート
		USER_CHEAT_BLOCK = 90001, 							// ユーザー数制限
	}

	/// <summary>
	/// The explicit int base with None at -1 leaves 0 for CannotEntry, so default(EntryStatus) is
	/// CannotEntry, not None; the rest count on as NoEntry 1, Entried 2 and Finished 3.
	/// </summary>
	public enum EntryStatus : int
	{
		None = -1,		// エントリー状態なし（エントリー失敗）
		CannotEntry = 0,// エントリー不可（あらかじめ決めたレベルなど）
		NoEntry,		// エントリーしていない
		Entried,		// エントリー済み
		Finished,		// エントリー終了
	};

	/// <summary>
	/// Members count from Owner at 0 to BlackList_Registered at 5, so default(FriendshipState) is
	/// Owner.
	/// </summary>
	public enum FriendshipState {
		
		Owner,						// 自分
		
		Proposing,					// 交友申請中
		Proposed,					// 交友申請済み
		Friends,					// 交友済み
		BlackList_Register,			// 交友禁止中
		BlackList_Registered,		// 交友禁止済み
		
	};
	
	/// <summary>
	/// Paging contract with two read-only counts; nothing here fixes the page size, so each
	/// implementer decides how MaxPage follows from TotalCnt.
	/// </summary>
	public interface IPagenation
	{
		int TotalCnt { get; }
		int MaxPage { get; }
	}

	/// <summary>
	/// Non is 0, so default(ErrorType) means no error.
	/// </summary>
	public enum ErrorType {
		
		/// <summary> エラー無し </summary>
		Non,
		
		/// <summary> 接続エラー </summary>
		Connect,
		
		/// <summary> エラー（エラーメッセージをサーバーから都度取得する場合） </summary>
		Etc,
		
		/// <summary> メンテナンスエラー </summary>
		Maintainance,
		
		/// <summary> セッションエラー </summary>
		Session,
		
		/// <summary>
		/// Kind is 5, the number of error kinds above it, and stands for no error of its own.
		/// </summary>
		Kind,
	}
	
	#endregion

}
