using Text = System.Text;

//==================================
//	パラメータの種類
//==================================
public enum ParameterType
{
	/// <summary>
	/// None is zero; player fields come first, then abilities, then team fields.
	/// </summary>
	None,

	// プレイヤー
	PlayerCurrentLevel,        //!< レベル（現在）
	PlayerMaxLevel,            //!< レベル（上限）
	PlayerCurrentExp,          //!< 経験値（現在）
	PlayerMaxExp,              //!< 経験値（上限）
	PlayerRarity,              //!< レアリティ
	PlayerTiredness,           //!< 疲れ具合
	PlayerStamina,             //!< スタミナ
	PlayerTotalPower,          //!< 総合力
	PlayerSkill,               //!< 持ちスキル

	// プレイヤーの能力値
	PlayerAbilityInsideShoot,  //!< インサイドシュート
	PlayerAbilityOutsideShoot, //!< アウトサイドシュート
	PlayerAbilityDribble,      //!< ドリブル
	PlayerAbilityPass,         //!< パス
	PlayerAbilityRebound,      //!< リバウンド
	PlayerAbilityBlock,        //!< ブロック
	PlayerAbilitySteal,        //!< スティール
	PlayerAbilityPasscut,      //!< パスカット

	// チーム
	TeamLevel,         //!< レベル
	/// <summary>
	/// Team-level values.
	/// </summary>
	TeamMatchPoint,    //!< 試合のポイント
	TeamTrainingPoint, //!< トレーニングのポイント
	TeamIapPoint,      //!< アイテムの課金で得たポイント
	TeamPoint,         //!< ソーシャルで使用するポイント
}
