using System;
using Object = System.Object;

using RENLEZA;

/// <summary>
/// ゲームのシーン定義です。
/// </summary>
public enum GameScene
{
	/// <summary> タイトルシーンを表します。</summary>
	[Label("TitleScene")]
	[DontDisplayGrandMenu]
	Title,
	/// <summary> トップ/メニューシーンを表します。</summary>
	[Label("TopScene")]
	[TextResourceKey("TOP_TITLE")]
	Top,
	/// <summary> チームシーンを表します。</summary>
	[Label("TeamScene")]
	[DontDisplayGrandMenu]
	Team,
	/// <summary> ドラフトシーンを表します。</summary>
	[TextResourceKey("DRAFT_TITLE_TOP")]
	[Label("DraftScene")]
	Draft,
	/// <summary> トレーニングシーンを表します。</summary>
	[TextResourceKey("TRAINING_TITLE")]
	[Label("TrainingScene")]
	Training,
	/// <summary> アイテムシーンを表します。</summary>
	[TextResourceKey("ITEM_TITLE")]
	[Label("ItemScene")]
	Item,
	/// <summary> 試合シーンを表します。</summary>
	[Label("MatchScene")]
	[DontDisplayGrandMenu]
	Match,
	/// <summary> ペナントシーンを表します。</summary>
	[TextResourceKey("CHAMPIONSHIP_TITLE")]
	[Label("PlayOffScene")]
	PlayOff,
	/// <summary> 配送BOXシーンを表します。</summary>
	[TextResourceKey("DELIVERYBOX_TITLE")]
	[Label("DeliveryBoxScene")]
	DeliveryBox,
	/// <summary> フレンドシーンを表します。</summary>
	[Label("FriendScene")]
	[TextResourceKey("FRIEND_TITLE")]
	Friend,
	/// <summary> 対戦待ちシーンを表します。</summary>
	[Label("FriendlyMatchScene")]
	[TextResourceKey("FRIENDLYMATCH_HEADER_TITLE")]
	FriendlyMatch,
	/// <summary> クエストシーンを表します。</summary>
	[TextResourceKey("QUEST_TITLE")]
	[Label("QuestScene")]
	Quest,
	/// <summary> 突破シーンを表します。</summary>
	[TextResourceKey("BREAKTHROUGH_TITLE")]
	[Label("BreakthroughScene")]
	Breakthrough,
	/// <summary> 移籍シーンを表します。</summary>
	[TextResourceKey("TRANS_TITLE")]
	[Label("TransferScene")]
	Transfer,
	/// <summary> 図鑑シーンを表します。</summary>
	[Label("PictorialBookScene")]
	PictorialBook,
	/// <summary> ショップシーンを表します。</summary>
	[Label("ShopScene")]
	[TextResourceKey("SHOP_TITLE")]
	Shop,
	/// <summary> オプションシーンを表します。</summary>
	[Label("OptionScene")]
	[TextResourceKey("OPTION_TITLE")]
	Option,
	/// <summary> ユーザー情報シーンを表します。</summary>
	[TextResourceKey("USER_INFORMATIONAL_TITLE")]
	[Label("OwnerScene")]
	Owner,
	/// <summary> 逐次シーンを表します。</summary>
	[DontDisplayGrandMenu]
	[Label("PlayByPlayScene")]
	PlayByPlay,
	/// <summary> チュートリアルシーンを表します。</summary>
	[DontDisplayGrandMenu]
	[Label("TutorialScene")]
	Tutorial,
	/// <summary> ユーザー名変更シーンを表します。</summary>
	[DontDisplayGrandMenu]
	[Label("SignUpScene")]
	SignUp,
	/// <summary> その他シーンを表します。</summary>
	[Label("OtherScene")]
	[TextResourceKey("COMMON_OTHER")]
	Other,
	/// <summary> ミッションシーンを表します。</summary>
	[TextResourceKey("MISSION_TITLE")]
	[Label("MissionScene")]
	Mission,
	/// <summary>
	/// MenuKind's value equals the number of scenes above it, so inserting a scene earlier changes
	/// it.
	/// </summary>
	MenuKind,
	/// <summary> ネーム変更 </summary>
	[DontDisplayGrandMenu]
	[Label("SignUpScene")]
	NameChange,
	/// <summary> 所属チーム変更 </summary>
	[DontDisplayGrandMenu]
	[Label("SignUpScene")]
	TeamChange,
	/// <summary> チュートリアルマッチ </summary>
	[Label("TutorialMatchScene")]
	TutorialMatch,
	/// <summary> デモシーン </summary>
	[Label("ProductionScene")]
	[DontDisplayGrandMenu]
	ProductionScene,
	/// <summary> Special試合シーンを表します。</summary>
	[DontDisplayGrandMenu]
	[Label("SpecialMatchScene")]
	[TextResourceKey("QUEST_TITLE")]
	SpecialMatch,

	/// <summary>
	/// Kind's value equals the number of members above it, so new scenes must go above it.
	/// </summary>
	Kind,

}
