/// <summary>
/// Why something was given to the user (reason_id of a grant; the delivery box shows the matching
/// DeliveryBoxReasons text).
/// </summary>
public enum ReasonType
{
	/// <summary>マスターデータ (運営・デバッグからの付与)</summary>
	MASTER_DATA = 1,
}
