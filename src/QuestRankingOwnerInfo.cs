/*
 * Loads and shows another user's owner details on the ranking screen. SendOwnerInfo places the
 * detail one view-width to the right, sends the user request and shows the loading overlay.
 * SendOwnerInfoCallback hands the user to OwnerDetail; once that finishes, it removes the overlay,
 * reverses the rank sets and switches the lights and team logo. MoveStartOwnerInfo slides the
 * detail in, and EndOwnerInfo restores the lights and hides the logo.
 */
using UnityEngine;

public class QuestRankingOwnerInfo : MonoBehaviour {

	public GameObject m_OwnerDetailRoot;

	public GameObject m_OwnerDetail;
	public TweenPosition m_RankLeftSet;
	public TweenPosition m_RankRightSet;

	public GameObject m_Logo;
	public GameObject m_LightUp;
	public GameObject m_LightBottom;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// オーナー情報を書を取得をする
	/// </summary>
	public void SendOwnerInfo( int _userId )
	{

		m_OwnerDetail.SetActive( true );

		float outRange = m_OwnerDetailRoot.GetComponent< UIPanel >().GetViewSize().x;

		m_OwnerDetail.transform.localPosition = new Vector3( outRange, 0.0f, 0.0f );
		m_OwnerDetail.GetComponent< TweenPosition >().SetStartToCurrentValue();


		Network.MessageUserGetOther msg = new Network.MessageUserGetOther(SendOwnerInfoCallback, null) {
			UserId = _userId,
		};
		msg.Send();

		//-- ローディング出現 --
		LoadingManager.Instance.LoadingDraw();
		// mIgnoreDestroy stays set until the callback's completion clears it, just before the
		// overlay is destroyed.
		LoadingManager.mIgnoreDestroy = true;
	}

	/// <summary>
	/// オーナー情報の取得に成功した時のコールバック
	/// </summary>
	public bool SendOwnerInfoCallback(Network.Message message)
	{
		Network.MessageUserGetOther res = (Network.MessageUserGetOther)message;
		
		m_OwnerDetail.GetComponent< OwnerDetail >().Init( res.User , null ,()=>{
			//-- ローディング終了 --
			LoadingManager.mIgnoreDestroy = false;
			LoadingManager.Instance.DestroyObj();

			m_RankLeftSet.PlayReverse();

			m_RankRightSet.PlayReverse();

			m_LightBottom.SetActive( true );

			m_LightUp.SetActive( false );

			m_Logo.SetActive( true );

			m_Logo.GetComponent< UISprite >().spriteName = 
				DataBase.OriginalTeams.Get(res.User.original_team_id).team_logo_id;

		});

		return true;
	}

	public void MoveStartOwnerInfo()
	{
		m_OwnerDetail.GetComponent< TweenPosition >().PlayForward();
	}

	/// <summary>
	/// 終了時
	/// </summary>
	public void EndOwnerInfo()
	{

		m_LightBottom.SetActive( false );
		
		m_Logo.SetActive( false );

		m_LightUp.SetActive( true );
	}
}
