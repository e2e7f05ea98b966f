using UnityEngine;

/// <summary>
/// Board beside the ability panels that shows the success rate of the play (MatchData.SuccessRate,
/// a percentage) during a cut scene.
/// </summary>
public class CutSceneAttackSuccessBoard : MonoBehaviour
{
	[SerializeField]
	private UILabel mRateLabel;

	/// <summary>
	/// The rate is rounded to a whole percent; 62.5 shows "63%".
	/// </summary>
	public void Initial( MatchData matchData )
	{
		mRateLabel.text = string.Format( "{0}%", Mathf.RoundToInt( matchData.SuccessRate ) );
	}
}
