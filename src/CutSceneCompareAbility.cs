using UnityEngine;

/// <summary>
/// One side's ability panel in a cut scene: the position, name, compared parameter with its skill
/// bonus and the skill name of the player, and a mark that follows that player on screen.
/// </summary>
public class CutSceneCompareAbility : MonoBehaviour
{
	[SerializeField]
	private UISprite mPositionSprite;
	[SerializeField]
	private UILabel mPlayerNameLabel;
	[SerializeField]
	private UILabel mParamNameLabel;
	[SerializeField]
	private UILabel mParamValueLabel;
	[SerializeField]
	private UILabel mParamBonusLabel;
	[SerializeField]
	private UILabel mSkillNameLabel;
	[SerializeField]
	private UITweener mSkillTween;
	[SerializeField]
	private UISprite mMarkSprite;
	[SerializeField]
	private Camera mWorldCamera;		// 選手を映すカメラ
	[SerializeField]
	private Camera mUICamera;			// パネルを映すカメラ

	private GameObject mTarget;

	/// <summary>
	/// Position ids 1 to 5 are the own side and 6 to 10 the opponent side, in the same order, so 7
	/// shows the icon of 2.
	/// </summary>
	public void SetupPositionName( int posId )
	{
		int position = ( posId > 5 ) ? posId - 5 : posId;
		mPositionSprite.spriteName = PlayerDataUtility.GetPositionIconName( position );
	}

	/// <summary>
	/// paramId is a ParamType; the bonus label shows "+bonus" and is empty when there is none.
	/// </summary>
	public void SetupParam( int paramId, int paramValue, int paramBonusValue )
	{
		mParamNameLabel.text = PlayerDataUtility.AbilityParameterName( (ParamType)paramId );
		mParamValueLabel.text = paramValue.ToString();
		if( mParamBonusLabel != null )
		{
			mParamBonusLabel.text = ( paramBonusValue > 0 ) ? "+" + paramBonusValue.ToString() : string.Empty;
		}
	}

	public void SetupPlayerName( string playerName )
	{
		mPlayerNameLabel.text = playerName;
	}

	/// <summary>
	/// The skill name stays hidden until StartSkillTween.
	/// </summary>
	public void SetupSkillName( string skillName )
	{
		mSkillNameLabel.text = skillName;
		mSkillNameLabel.gameObject.SetActive( false );
	}

	public void StartSkillTween()
	{
		if( string.IsNullOrEmpty( mSkillNameLabel.text ) )
		{
			return;
		}
		mSkillNameLabel.gameObject.SetActive( true );
		if( mSkillTween != null )
		{
			mSkillTween.ResetToBeginning();
			mSkillTween.PlayForward();
		}
	}

	/// <summary>
	/// Null takes the mark off its player; the mark is hidden until a target is set again.
	/// </summary>
	public void SetupSelectedTarget( GameObject target )
	{
		mTarget = target;
		if( mMarkSprite != null )
		{
			mMarkSprite.gameObject.SetActive( mTarget != null );
		}
	}

	public void SetMarkAlpha( float alpha )
	{
		if( mMarkSprite != null )
		{
			mMarkSprite.alpha = alpha;
		}
	}

	/// <summary>
	/// Puts the mark over the target: its world position is projected by the world camera and
	/// placed back through the UI camera.
	/// </summary>
	public void UpdateTargetMark()
	{
		if( mTarget == null || mWorldCamera == null || mUICamera == null )
		{
			return;
		}

		Vector3 screenPos = mWorldCamera.WorldToScreenPoint( mTarget.transform.position );
		Vector3 uiPos = mUICamera.ScreenToWorldPoint( screenPos );
		uiPos.z = mMarkSprite.transform.position.z;
		mMarkSprite.transform.position = uiPos;
	}
}
