/*
 * Fills a cut scene score board from game state or from PvScene values: team logos, names, user
 * names, scores, quarter text, tactics name and clutch time label. Each side's per-team work is
 * delegated to its CutSceneTeamScoreBoard, while this class owns the shared labels. UpdateScore
 * sets both scores and starts the flash effect on the scoring side, and UpdateEffect must then be
 * called each frame to advance it; UpdateGameTime formats the clock.
 */
using UnityEngine;

public class CutSceneScoreBoardManager : MonoBehaviour
{
	[SerializeField]
	private CutSceneTeamScoreBoard mOwnTeamBoard;

	[SerializeField]
	private CutSceneTeamScoreBoard mOpponentTeamBoard;

	[SerializeField]
	private UILabel mQuaterLabel;

	[SerializeField]
	private UILabel mTimeLabel;

	[SerializeField]
	private UILabel mClutchTimeLabel;

	[SerializeField]
	private GameObject mTacticsObject;

	[SerializeField]
	private UILabel mTacticsNameLabel;

	[SerializeField]
	private GameObject mTacticsEffect;

	/// <summary>
	/// The own board is set up only when a user is present and the opponent board only when an
	/// opponent exists; otherwise that board keeps its previous content. Scores, quarter, tactics
	/// and the clutch label are set in either case.
	/// </summary>
	public void SetBoard( int tacticsId, int quaterNum, int ownScore, int opponentScore )
	{
		DataBase.OriginalTeamData originTeamData = null;

		if( Singleton<GameStateManager>.Instance.User.Value != null )
		{
			string ownTeamNameStr = DataBase.TextDataManagerBase<DataBase.OriginalTeamNames>.Change( Singleton<GameStateManager>.Instance.User.Value.original_team_id );
			originTeamData = DataBase.OriginalTeams.Get( Singleton<GameStateManager>.Instance.User.Value.original_team_id );
			mOwnTeamBoard.SetupBoard( originTeamData.original_team_id ,ownTeamNameStr, Singleton<GameStateManager>.Instance.User.Value.nickname );			
		}
        if (Singleton<GameStateManager>.Instance.OpponentUser != null)
        {
			string opponentTeamName = DataBase.TextDataManagerBase<DataBase.OriginalTeamNames>.Change(Singleton<GameStateManager>.Instance.OpponentUser.original_team_id);
			originTeamData = DataBase.OriginalTeams.Get( Singleton<GameStateManager>.Instance.OpponentUser.original_team_id );
			string userName = Singleton<GameStateManager>.Instance.OpponentUser.nickname;
            // In Quest, SpecialMatch and Raid matches the user name line shows the opponent team
            // name instead of a nickname.
            if (TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.Quest ||
                TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.SpecialMatch || 
					TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.Raid )
            {
                userName = opponentTeamName;
            }
            mOpponentTeamBoard.SetupBoard( originTeamData.original_team_id ,opponentTeamName, userName );
        }

        SetScore( ownScore , opponentScore );
        SetQuaterNumber( quaterNum );
		SetTacticsName( tacticsId );

		mClutchTimeLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "GAME_SCENE_CLUTCH_TIME" );
	}

	/// <summary>
	/// Both boards are set up from PvScene; the opponent's team name comes from the team record's
	/// name field, while the own name comes from the text lookup. No tactics or clutch text is set
	/// here.
	/// </summary>
	public void SetBoardForPv( int quaterNum, int ownScore, int opponentScore )
	{
		DataBase.OriginalTeamData originTeamData = null;

		string ownTeamName = DataBase.TextDataManagerBase<DataBase.OriginalTeamNames>.Change( PvScene.OwnTeamId );
		originTeamData = DataBase.OriginalTeams.Get( PvScene.OwnTeamId );
		mOwnTeamBoard.SetupBoard( originTeamData.original_team_id ,ownTeamName, PvScene.OwnName );
		string opponentTeamName = DataBase.TextDataManagerBase<DataBase.OriginalTeamNames>.Change( PvScene.OpponentTeamId );
		originTeamData = DataBase.OriginalTeams.Get( PvScene.OpponentTeamId );
		mOpponentTeamBoard.SetupBoard( originTeamData.original_team_id ,originTeamData.name, PvScene.OpponentName );

		SetScore( ownScore , opponentScore );
		SetQuaterNumber( quaterNum );
	}

	/// <summary>
	/// The score is set before the effect starts, since SetupScore resets the effect label's scale
	/// and alpha.
	/// </summary>
	public void UpdateScore( int ownScore, int opponentScore, bool isOwnGoal )
	{
		SetScore( ownScore , opponentScore );
		if( isOwnGoal )
		{
			mOwnTeamBoard.StartEffect();
		}
		else
		{
			mOpponentTeamBoard.StartEffect();
		}
	}

	public void UpdateEffect( float time )
	{
		mOwnTeamBoard.UpdateEffect( time );
		mOpponentTeamBoard.UpdateEffect( time );
	}


	private void SetScore( int ownScore , int opponentScore )
	{
		mOwnTeamBoard.UpdateScore (ownScore );
		mOpponentTeamBoard.UpdateScore (opponentScore );
	}

	/// <summary>
	/// Quarter 5 shows the overtime text; any value outside 1 to 5 leaves the label unchanged.
	/// </summary>
	private void SetQuaterNumber( int quaterNum )
	{
		switch( quaterNum )
		{
		case 1:
			mQuaterLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_FIRST_QUATER" );
			break;
		case 2:
			mQuaterLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_SECOND_QUATER" );
			break;
		case 3:
			mQuaterLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_THIRD_QUATER" );
			break;
		case 4:
			mQuaterLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_FORTH_QUATER" );
			break;
		case 5:
			mQuaterLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_OVERTIME" );
			break;
		}

	}

	/// <summary>
	/// Does nothing when either tactics reference is unset. A positive id shows the name and, after
	/// 0.5 seconds, the effect; zero or less hides the tactics object.
	/// </summary>
	private void SetTacticsName( int tacticsId )
	{
		if( mTacticsObject == null )
		{
			return;
		}

		if( mTacticsNameLabel == null )
		{
			return;
		}

		if( tacticsId > 0 )
		{
			mTacticsNameLabel.text = DataBase.TextDataManagerBase<DataBase.TacticsNames>.Change( tacticsId );
			// Invoke finds the method by its name string, so this text must change along with
			// StartTacticsEffect if that method is renamed.
			Invoke( "StartTacticsEffect" , 0.5f );
		}
		mTacticsObject.SetActive( tacticsId > 0 );
	}

	private void StartTacticsEffect()
	{
		mTacticsEffect.SetActive( true );
	}

	/// <summary>
	/// With a minute or more, shows minutes and seconds, e.g. 75.4 gives min 1, sec 15 and "01:15".
	/// Under a minute, shows seconds and tenths: 42.37 gives sec 42, gameSec 423.7, divSec 3 and
	/// "42:3".
	/// </summary>
	public void UpdateGameTime( float gameTime )
	{
		int min = (int)gameTime / 60;
		int sec = (int)gameTime % 60;

		if( min != 0 )
		{
		mTimeLabel.text = string.Format( "{0:D2}:{1:D2}" , min , sec );
		}
		else
		{
			float gameSec = gameTime * 10;
			int divSec = (int)gameSec % 10;
			mTimeLabel.text = string.Format( "{0:D2}:{1}" , sec , divSec );
		}
	}

	/// <summary>
	/// The clutch label takes the place of the quarter and time labels; the clutch label is
	/// optional and skipped when unset.
	/// </summary>
	public void SetActiveClutchTime( bool active )
	{
		if (mClutchTimeLabel != null)
		{
			mClutchTimeLabel.gameObject.SetActive( active );
		}
		mQuaterLabel.gameObject.SetActive( !active );
		mTimeLabel.gameObject.SetActive( !active );
	}
}
