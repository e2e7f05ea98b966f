/*
 * Plays a match intro in which the user and opponent panels slide in from opposite sides and the
 * VS label then fades in. m_State moves from Start to Vs when the user panel tween finishes, and
 * from Vs to End once the label alpha reaches 1; callers poll CheckMoveEnd to learn when it is
 * done. MoveStart replays the sequence from the beginning, and SetUserInfo and SetOppUserInfo fill
 * the panels from master data.
 */
using UnityEngine;
using Network;
using DataBase;

public class MatchInfoBase : MonoBehaviour
{
	enum DrawState
	{
		Start,
		Vs,
		End,
	}

	[SerializeField,Header ("--- InfoState ---")]
	private DrawState m_State;

	// 見出し関連
	[Header ("--- 見出し ---")]
	public UILabel m_Title;

	// ユーザー側パネル関連
	[Header ("--- ユーザー情報 ---")]
	public TweenPosition m_UserSet;
	public UILabel m_UserTeamName;
	public UILabel m_UserName;
	public UILabel m_UserLevel;
	public UISprite m_UserLogo;
	public UISprite m_UserBgLogo;

	// 対戦相手側パネル関連
	[Header ("--- 対戦相手情報 ---")]
	public TweenPosition m_OpponentSet;
	public UILabel m_OpponentTeamName;
	public UILabel m_OpponentName;
	public UILabel m_OpponentLevel;
	public UISprite m_OpponentLogo;
	public UISprite m_OpponentBgLogo;

	// VS関連
	[Header ("--- VS関連 ---")]
	public UILabel m_VsLabel;
	[SerializeField]
	private float m_Alpha;
	public float m_AlphaSpeed = 2f;

	public virtual void Start()
	{
		Debug.Log ("<color=lime>MatchInfoWindow</color>");
		InitInfoPosition ();

		// Only the user panel tween's completion is listened for, so that tween alone decides when
		// the fade starts.
		m_UserSet.SetOnFinished (OnMoveEndCallback);
	}

	public virtual void Update()
	{
		if (m_State == DrawState.Vs) 
        {
            DrawVsLavelAlpha();
		}
	}

	public void InitInfoPosition()
	{
		// Screen.width/2 is integer division, so 1080 and 1081 both give 540; the user panel
		// starts on the right at +540 and the opponent on the left at -540.
		float halfScreenWidth = Screen.width/2;
		m_UserSet.gameObject.transform.localPosition = new Vector3 (halfScreenWidth, 0, 0);
		// Makes the offscreen position each tween's start value, which ResetToBeginning later
		// returns to.
		m_UserSet.SetStartToCurrentValue ();
		m_OpponentSet.gameObject.transform.localPosition = new Vector3 (-halfScreenWidth, 0, 0);
		m_OpponentSet.SetStartToCurrentValue ();
		m_State = DrawState.Start;
	}

	public void MoveStart()
	{
        
		// Resetting before playing lets a replay start from the offscreen positions with the VS
		// label hidden.
		ResetMoveInfo ();
		ResetVsAlpha ();
		m_UserSet.PlayForward();
		m_OpponentSet.PlayForward();
	}

	public void OnMoveEndCallback()
	{
		// Only the Start-to-Vs step is taken here, so a finish event in any other state does not
		// move the state back.
		if (m_State == DrawState.Start) {
			m_State = DrawState.Vs;
		}
	}

	private void DrawVsLavelAlpha()
    {
        if (m_Alpha >= 1f)
        {
            return;
        }

        // At the default speed of 2 the fade takes about 0.5 s; the last step can overshoot, for
        // example 0.98 + 0.05 gives 1.03, and that value is assigned as is.
        m_Alpha += m_AlphaSpeed * Time.deltaTime;
        m_VsLabel.alpha = m_Alpha;

        if (m_Alpha >= 1f)
        {
            m_State = DrawState.End;
        }
    }

	public bool CheckMoveEnd()
	{
		return m_State == DrawState.End;
	}

	public void ResetMoveInfo()
	{
		m_State = DrawState.Start;
		m_UserSet.ResetToBeginning ();
		m_OpponentSet.ResetToBeginning ();
	}

	public void ResetVsAlpha()
	{
		m_Alpha = 0;
		m_VsLabel.alpha = 0;
	}

	public void SetUserInfo(Network.UserData _user)
	{
		m_UserTeamName.text = DataBase.TextDataManagerBase<OriginalTeamNames>.Change (_user.original_team_id);
		m_UserName.text = _user.nickname;
		// The level text is the COMMON_LV text resource followed by the number.
		m_UserLevel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change ("COMMON_LV") + _user.level;
		// The same team logo sprite is used for both the logo and the background logo.
		m_UserLogo.spriteName = ManagerBase<OriginalTeams, OriginalTeamData>.Get (_user.original_team_id).team_logo_id;
		m_UserBgLogo.spriteName = ManagerBase<OriginalTeams, OriginalTeamData>.Get (_user.original_team_id).team_logo_id;
	}

    public void SetOppUserInfo(Network.OpponentUserData _oppUser)
	{
		m_OpponentTeamName.text = DataBase.TextDataManagerBase<DataBase.OriginalTeamNames>.Change (_oppUser.original_team_id);
		m_OpponentName.text = _oppUser.nickname;
		m_OpponentLevel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change ("COMMON_LV") + _oppUser.level;
		m_OpponentLogo.spriteName = ManagerBase<OriginalTeams, OriginalTeamData>.Get (_oppUser.original_team_id).team_logo_id;
		m_OpponentBgLogo.spriteName = ManagerBase<OriginalTeams, OriginalTeamData>.Get (_oppUser.original_team_id).team_logo_id;
	}
}
