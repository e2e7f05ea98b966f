/*
 * Shows one team's logo, team name, user name and score, and plays a short effect on a second
 * score label. StartEffect resets the ratio and UpdateEffect advances it by the given time each
 * call until it reaches 1.0, driving the effect label's scale and alpha.
 */
using UnityEngine;

public class CutSceneTeamScoreBoard : MonoBehaviour {

	[SerializeField]
	private UILabel mTeamNameLabel;

	[SerializeField]
	private UILabel mUserNameLabel;

	[SerializeField]
	private UITexture mTeamLogoTexture;

	[SerializeField]
	private UILabel mScoreLabel;

	[SerializeField]
	private UILabel mEffectScoreLabel;

	private float mRatio;

	private bool mIsStartEffect;

	/// <summary>
	/// Also stops any running effect; mRatio is left as is until the next StartEffect resets it.
	/// </summary>
	public void SetupBoard( int originTeamId, string name, string userName )
	{

		SetupLogo( originTeamId );
		SetupTeamName(name);
		SetupUserName(userName);
		mIsStartEffect = false;
	}

	public void StartEffect()
	{
		mRatio = 0.0f;
		mIsStartEffect = true;
	}

	public void UpdateEffect( float time )
	{
		if( mIsStartEffect )
		{
			// The ratio grows by the passed time, e.g. 0.25 per call reaches 1.0 on the fourth
			// call, where it is clamped and the effect stops after this last update.
			mRatio += time;
			if( mRatio >= 1.0f )
			{
				mRatio = 1.0f;
				mIsStartEffect = false;	
			}

			// Scale uses endpoints 1.0 and 1.3 and alpha uses 1.0 and 0.0, both driven by the
			// ratio through Util.Lerp.
			mEffectScoreLabel.transform.localScale = Util.Lerp.EaseOutQuart( mRatio , 1.0f , 1.3f ) * Vector3.one;
			mEffectScoreLabel.alpha = Util.Lerp.Linear( mRatio , 1.0f , 0.0f );
		}
	}

	public void UpdateScore( int score )
	{
		SetupScore( score );
	}

	private void SetupTeamName( string name )
	{
		mTeamNameLabel.text = name;
	}

	/// <summary>
	/// The effect label gets the new score but is hidden with alpha 0 and scale 1 until an effect
	/// runs.
	/// </summary>
	private void SetupScore( int score )
	{
		mScoreLabel.text = score.ToString();
		mEffectScoreLabel.text = score.ToString();
		mEffectScoreLabel.transform.localScale = Vector3.one;
		mEffectScoreLabel.alpha = 0.0f;
	}

	private void SetupUserName( string name )
	{
		mUserNameLabel.text = name;
	}

	/// <summary>
	/// The logo arrives through the cache manager's callback inside a coroutine, so the texture may
	/// appear after this method returns.
	/// </summary>
	private void SetupLogo( int originTeamId )
	{
		StartCoroutine( 
			    Singleton<CacheManager>.Instance.TeamLogo.LoadLogo( originTeamId , CacheManager.LogoSize.eMedium,  (Texture2D texture) => {mTeamLogoTexture.mainTexture = texture;} )
		               );
	}
}
