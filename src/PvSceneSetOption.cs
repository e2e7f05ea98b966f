/*
 * Connects a debug settings panel to the PvScene cut-scene player. Initial fills some of the panel
 * from PvScene's static settings. Each OnInput handler then parses one field and writes it
 * straight back to a static PvScene member. The toggle buttons flip static flags and relabel
 * themselves ON or OFF. The two play buttons are the only calls that go through the PvScene
 * instance that Initial stores.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvSceneSetOption : MonoBehaviour
{
	public UIInput			mInputCutSceneId;
	public UIInput			mInputCutSceneSubId;
	public UIInput			mInputCutSceneTypeId;
	public UIInput			mInputOwnTeamId;
	public UIInput			mInputOpponentTeamId;
	public UIInput			mInputOwnName;
	public UIInput			mInputOpponentName;
	public UIInput			mInputOwnBeforeScore;
	public UIInput			mInputOpponentBeforeScore;
	public UIInput			mInputOwnAfterScore;
	public UIInput			mInputOpponentAfterScore;
	public UIInput			mInputCameraIndex;
	public UIInput			mInputCameraPlayTime;
	public UIInput[]		mInputOwnPlayerIds;
	public UIInput[]		mInputOwnTeamIds;
	public UIInput[]		mInputOpponentPlayerIds;
	public UIInput[]		mInputOpponentTeamIds;
	public UILabel			mScoreBoardSwitchLabel;
	public UILabel			mUseForPvCourtLabel;
	public UILabel			mControllSceneModeLabel;
	public UILabel			mUseSkillLabel;

	/// <summary>
	/// Set only by Initial and read only by OnClickPlay and OnClickRandomPlay, so Initial must run
	/// before either play button is pressed.
	/// </summary>
	PvScene					mPvScene;

	/// <summary>
	/// Fills in the four toggle labels, the three cut-scene id inputs and the own player-id inputs;
	/// every other input keeps its current text. The loop runs over the input array's length, so
	/// PvScene.OwnPlayerIds needs at least that many entries.
	/// </summary>
	public void Initial( PvScene pvScene )
	{
		mPvScene = pvScene;

		mScoreBoardSwitchLabel.text 	= PvScene.IsScoreBoardSwitch ? "ON" : "OFF";
		mUseForPvCourtLabel.text 		= PvScene.IsUsePvCourt ? "ON" : "OFF";
		mControllSceneModeLabel.text 	= PvScene.IsControllSceneMode ? "ON" : "OFF";
		mUseSkillLabel.text 			= PvScene.IsUseSkillEffect ? "ON" : "OFF";

		mInputCutSceneId.value =  PvScene.CutSceneId.ToString();
		mInputCutSceneSubId.value =  PvScene.CutSceneSubId.ToString();
		mInputCutSceneTypeId.value =  PvScene.CutSceneTypeId.ToString();
		for( int i = 0; i < mInputOwnPlayerIds.Length; i++ )
		{
			mInputOwnPlayerIds[i].value = PvScene.OwnPlayerIds[i].ToString();
		}
	}

	/// <summary>
	/// Returns true only if every character passes char.IsNumber. An empty string also passes
	/// because the loop never runs. A sign or decimal point fails, so "-3" and "1.5" are both
	/// rejected.
	/// </summary>
	bool IsStringNumber( string str )
	{
		for( int i = 0; i < str.Length; i++ )
		{
			if( !char.IsNumber( str, i ) )
				return false;
		}
		return true;
	}

	int StringToInt( UIInput input )
	{
		// Empty or non-numeric text yields 0: "12a" gives 0 and "42" gives 42. A digit string
		// beyond int range, such as "3000000000", passes the check and makes int.Parse throw.
		if( IsStringNumber( input.value ) && !string.IsNullOrEmpty( input.value ) )
        {
            return int.Parse( input.value );
        }
        return 0;
    }

	float StringToFloat( UIInput input )
	{
		// Empty text gives 1.0f rather than 0. Any other text goes to float.Parse, which follows
		// the current culture and throws on text such as "abc".
		if( !string.IsNullOrEmpty( input.value ) )
        {
            return float.Parse( input.value );
        }
        return 1.0f;
    }
    
    //!ユニット登場演出のIDを入力
    public void OnInputCutSceneId()
    {
    	// Ids and scores go through StringToInt, so unreadable text stores 0 instead of keeping
    	// the previous value.
    	PvScene.CutSceneId = StringToInt( mInputCutSceneId );
    }

    public void OnInputCutSceneSubId()
    {
    	PvScene.CutSceneSubId = StringToInt( mInputCutSceneSubId );
    }

    public void OnInputCutSceneTypeId()
    {
    	PvScene.CutSceneTypeId = StringToInt( mInputCutSceneTypeId );
    }

	/******************************************************
	//!自分側のチーム情報
	*******************************************************/
	public void OnInputOwnTeamId()
	{
		PvScene.OwnTeamId = StringToInt( mInputOwnTeamId );
	}

	public void OnInputOwnName()
	{
		// Names are stored exactly as typed, with no parsing or trimming.
		PvScene.OwnName = mInputOwnName.value;
	}

	public void OnInputOwnBeforeScore()
	{	
		PvScene.OwnBeforeScore = StringToInt( mInputOwnBeforeScore );
	}

	public void OnInputOwnAfterScore()
	{
		PvScene.OwnAfterScore = StringToInt( mInputOwnAfterScore );
	}

	/******************************************************
	//!相手側のチーム情報
	*******************************************************/
	public void OnInputOpponentTeamId()
	{
		PvScene.OpponentTeamId = StringToInt( mInputOpponentTeamId );
	}

	public void OnInputOpponentName()
	{
		PvScene.OpponentName = mInputOpponentName.value;
	}

	public void OnInputOpponentBeforeScore()
	{	
		PvScene.OpponentBeforeScore = StringToInt( mInputOpponentBeforeScore );
	}

	public void OnInputOpponentAfterScore()
	{
		PvScene.OpponentAfterScore = StringToInt( mInputOpponentAfterScore );
	}

	/*******************
	//!カメラ
	*******************/
	public void OnInputCameraIndex()
	{
		PvScene.CameraIndex = StringToInt( mInputCameraIndex );
	}

	public void OnInputCameraPlayTime()
	{
		// This is the only float setting; leaving it empty stores 1.0f.
		PvScene.CameraPlayTime = StringToFloat( mInputCameraPlayTime );
	}

	/*******************
	//!選手
	*******************/
	public void OnInputOwnPlayerId_1()
	{
		// The numbered handlers write fixed slots 0 to 4. Each input array and each PvScene id
		// array therefore needs at least five entries.
		PvScene.OwnPlayerIds[ 0 ] = StringToInt( mInputOwnPlayerIds[ 0 ] );
	}

	public void OnInputOwnPlayerId_2()
	{
		PvScene.OwnPlayerIds[ 1 ] = StringToInt( mInputOwnPlayerIds[ 1 ] );
	}

	public void OnInputOwnPlayerId_3()
	{
		PvScene.OwnPlayerIds[ 2 ] = StringToInt( mInputOwnPlayerIds[ 2 ] );
	}

	public void OnInputOwnPlayerId_4()
	{
		PvScene.OwnPlayerIds[ 3 ] = StringToInt( mInputOwnPlayerIds[ 3 ] );
	}

	public void OnInputOwnPlayerId_5()
	{
		PvScene.OwnPlayerIds[ 4 ] = StringToInt( mInputOwnPlayerIds[ 4 ] );
	}

	public void OnInputOwnTeamId_1()
	{
		PvScene.OwnTeamIds[ 0 ] = StringToInt( mInputOwnTeamIds[ 0 ] );
	}

	public void OnInputOwnTeamId_2()
	{
		PvScene.OwnTeamIds[ 1 ] = StringToInt( mInputOwnTeamIds[ 1 ] );
	}

	public void OnInputOwnTeamId_3()
	{
		PvScene.OwnTeamIds[ 2 ] = StringToInt( mInputOwnTeamIds[ 2 ] );
	}

	public void OnInputOwnTeamId_4()
	{
		PvScene.OwnTeamIds[ 3 ] = StringToInt( mInputOwnTeamIds[ 3 ] );
	}

	public void OnInputOwnTeamId_5()
	{
		PvScene.OwnTeamIds[ 4 ] = StringToInt( mInputOwnTeamIds[ 4 ] );
	}

	/*******************
	//!相手チーム
	*******************/
	public void OnInputOpponentPlayerId_1()
	{
		PvScene.OpponentPlayerIds[ 0 ] = StringToInt( mInputOpponentPlayerIds[ 0 ] );
	}

	public void OnInputOpponentPlayerId_2()
	{
		PvScene.OpponentPlayerIds[ 1 ] = StringToInt( mInputOpponentPlayerIds[ 1 ] );
	}

	public void OnInputOpponentPlayerId_3()
	{
		PvScene.OpponentPlayerIds[ 2 ] = StringToInt( mInputOpponentPlayerIds[ 2 ] );
	}

	public void OnInputOpponentPlayerId_4()
	{
		PvScene.OpponentPlayerIds[ 3 ] = StringToInt( mInputOpponentPlayerIds[ 3 ] );
	}

	public void OnInputOpponentPlayerId_5()
	{
		PvScene.OpponentPlayerIds[ 4 ] = StringToInt( mInputOpponentPlayerIds[ 4 ] );
	}

	public void OnInputOpponentTeamId_1()
	{
		PvScene.OpponentTeamIds[ 0 ] = StringToInt( mInputOpponentTeamIds[ 0 ] );
	}

	public void OnInputOpponentTeamId_2()
	{
		PvScene.OpponentTeamIds[ 1 ] = StringToInt( mInputOpponentTeamIds[ 1 ] );
	}

	public void OnInputOpponentTeamId_3()
	{
		PvScene.OpponentTeamIds[ 2 ] = StringToInt( mInputOpponentTeamIds[ 2 ] );
	}

	public void OnInputOpponentTeamId_4()
	{
		PvScene.OpponentTeamIds[ 3 ] = StringToInt( mInputOpponentTeamIds[ 3 ] );
	}

	public void OnInputOpponentTeamId_5()
	{
		PvScene.OpponentTeamIds[ 4 ] = StringToInt( mInputOpponentTeamIds[ 4 ] );
	}


	//!よく使うイベント
	public void OnClickPlay()
	{
		// When IsValidData fails, nothing plays and this method gives no other feedback.
		if( !mPvScene.IsValidData() )
		{
			return;
		}
		mPvScene.PlayCutScene();
	}

	public void OnClickRandomPlay()
	{
		if( !mPvScene.IsValidData() )
		{
			return;
		}
		mPvScene.RandomPlayCutScene();
	}

	//!タイトルに戻る
	public void OnClickGoToTop()
	{
		// Static members survive a scene change, so the flag is cleared here before leaving.
		PvScene.IsPvScene             = false;

		Singleton<GameStateManager>.Instance.GotoScene( GameScene.Top, true );
	}

	//!自チームと相手チームの入れ替え
	public void OnClickChangeOwnOpponentPlayerId()
	{
		// Swaps only the text in the input fields and assigns nothing in PvScene; the static
		// arrays change only when the matching OnInput handlers run. The own ids are copied into
		// cache first because the own fields are overwritten before the opponent fields are
		// filled.
		int[] cache = new int[ PvScene.OwnPlayerIds.Length ];
		//!選手idを入れ替える
		{
			PvScene.OwnPlayerIds.CopyTo( cache, 0 );
			for( int i = 0; i < PvScene.OpponentPlayerIds.Length; i++ )
			{
				mInputOwnPlayerIds[ i ].value = PvScene.OpponentPlayerIds[ i ].ToString();
			}

			for( int i = 0; i < PvScene.OwnPlayerIds.Length; i++ )
			{
				mInputOpponentPlayerIds[ i ].value = cache[ i ].ToString();
			}
		}

		{
			cache = new int[ PvScene.OwnTeamIds.Length ];
			PvScene.OwnTeamIds.CopyTo( cache, 0 );
			// Both team loops are bounded by the player-id array lengths, so the team arrays and
			// team inputs must be at least that long.
			for( int i = 0; i < PvScene.OpponentPlayerIds.Length; i++ )
			{
				mInputOwnTeamIds[ i ].value = PvScene.OpponentTeamIds[ i ].ToString();
			}

			for( int i = 0; i < PvScene.OwnPlayerIds.Length; i++ )
			{
				mInputOpponentTeamIds[ i ].value = cache[ i ].ToString();
			}
		}

	}

	//!チーム情報も入れ替え
	public void OnClickChangeTeamInfo()
	{
		// Own values are read from PvScene, not from the fields, and saved as strings before the
		// own fields take the opponent values. As with the id swap, only the field text changes
		// here.
		string cacheOwnTeamId = PvScene.OwnTeamId.ToString();
		string cacheOwnName = PvScene.OwnName; 
		string cacheOwnBeforeScore = PvScene.OwnBeforeScore.ToString();
		string cacheOwnAfterScore = PvScene.OwnAfterScore.ToString();

		mInputOwnTeamId.value = PvScene.OpponentTeamId.ToString();
		mInputOwnName.value = PvScene.OpponentName;
		mInputOwnBeforeScore.value = PvScene.OpponentBeforeScore.ToString();
		mInputOwnAfterScore.value = PvScene.OpponentAfterScore.ToString();

		mInputOpponentTeamId.value = cacheOwnTeamId;
		mInputOpponentName.value = cacheOwnName;
		mInputOpponentBeforeScore.value = cacheOwnBeforeScore;
		mInputOpponentAfterScore.value = cacheOwnAfterScore;

	}

	//!ゲーム内ボードONOFF
	public void OnClickScoreBoardOnOff()
	{
		bool cacheFlag = true;
		// XOR with true flips the flag: false ^ true is true and true ^ true is false. The label
		// is then refreshed to match, and the other three toggles work the same way.
		PvScene.IsScoreBoardSwitch ^= cacheFlag;

		mScoreBoardSwitchLabel.text = PvScene.IsScoreBoardSwitch ? "ON" : "OFF";
	}

	//!PVのコート使用のONOFF
	public void OnClickUseForPvCourtOnOff()
	{
		bool cacheFlag = true;
		PvScene.IsUsePvCourt ^= cacheFlag;

		mUseForPvCourtLabel.text = PvScene.IsUsePvCourt ? "ON" : "OFF";
	}

	//!演出　プレイヤー操作かコントローラー配信かを表示
	public void OnClickControllSceneMode()
	{
		bool cacheFlag = true;
		PvScene.IsControllSceneMode ^= cacheFlag;

		mControllSceneModeLabel.text = PvScene.IsControllSceneMode ? "ON" : "OFF";
	}

	//!プレイヤーのスキルエフェクト表示非表示
	public void OnClickSkillEffect()
	{
		bool cacheFlag = true;
		PvScene.IsUseSkillEffect ^= cacheFlag;

		mUseSkillLabel.text = PvScene.IsUseSkillEffect ? "ON" : "OFF";
	}
}
