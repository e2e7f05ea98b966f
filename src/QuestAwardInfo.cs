/*
 * Shows the reward window for a cleared quest or special match. SetAwardWindow turns on one award
 * slot per entry and fills each slot with a player face texture or an item icon plus a count. It
 * then sets the title labels from whichever special match, quest or special quest GameStateManager
 * currently holds, and shrinks the object to zero scale. StartScale plays the TweenScale forward
 * to open the window. OnClickButton plays the tween in reverse, and when the tween finishes
 * MoveEndAwardWindow runs the one-shot endCallback and hides the root. ClearAwardData destroys the
 * face textures of active slots and hides those slots so the window can be filled again.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;
using GameDecisions;
using System.IO;
using System;
using Network;


public class QuestAwardInfo : MonoBehaviour
{
	[Header ("--- 褒賞ウィンドウUIRoot ---")]
	public GameObject m_AwardUIRoot;
	[Header ("--- 見出し文 ---")]
	public UILabel m_Message;
	[Header ("--- クエストTop左右グループ ---")]
	public GameObject m_LeftGroup;
	public GameObject m_RightGroup;
	[Header ("--- 褒賞表示用 ---")]
	public GameObject[] m_Awards;
	public UITexture[] m_BonusImages;
	public UITexture[] m_BonusIcons;
	[SerializeField]
	UILabel[] countLabels;

	[SerializeField]
	UILabel fotterComment;

	[SerializeField]
	UILabel questName;

	[SerializeField]
	UILabel groupName;

    [SerializeField]
    UILabel teamPoint;

	[SerializeField]
	UIGrid grid;

    /// <summary>
    /// False while SetAwardWindow is filling the window or OnClickButton has started closing it,
    /// and true once SetAwardWindow has finished.
    /// </summary>
    public bool m_isCreateEnd
    {
        get;
        private set;
    }
	/// <summary>
	/// callback runs inside SetAwardWindow after the window is filled, just before m_isCreateEnd
	/// becomes true. endCallback runs once on close and is then cleared.
	/// </summary>
	public System.Action callback;
	public System.Action endCallback;

	/// <summary>
	/// クリア報酬があるかチェック
	/// </summary>
	public bool CheckDropAward(){
		// A null list and an empty list both give false.
		if(GameStateManager.Instance.QuestAwards != null && GameStateManager.Instance.QuestAwards.Count > 0 ){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// グループ報酬があるかチェック
	/// </summary>
	public bool CheckGroupAward(){
		if( GameStateManager.Instance.QuestGroupAwards != null && GameStateManager.Instance.QuestGroupAwards.Count > 0 ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 報酬ウィンドウ表示設定
	/// </summary>
	public void SetAwardWindow( List<AwardData> _data, System.Action _callback = null )
	{
		m_AwardUIRoot.SetActive( true );

		m_isCreateEnd = false;
		callback = _callback;

		// m_Awards must have at least as many slots as _data has entries, or indexing throws.
		// Slots left over from an earlier, longer list stay active unless ClearAwardData ran
		// first.
		int count = 0;
		foreach( AwardData data in _data ){
			m_Awards[count].SetActive( true );
			count++;
		}

		int num = 0;
		foreach( AwardData data in _data ){
			// A player reward takes priority over an item. An entry whose player_id and item_id
			// are both 0 leaves the slot's image and icon as they were. The face texture is built
			// with the user's original team id, not the player's.
			if( data.player_id != 0 ){
				m_BonusImages[num].gameObject.SetActive(true);
				m_BonusImages[num].mainTexture = TextureManager.GetFaceTexture( data.player_id, GameStateManager.Instance.User.Value.original_team_id, true, false, false, true, 256, 256, null, TextureManager.TextureType.Face );
			}else if( data.item_id != 0 ){
				// The face image is hidden for item rewards so the item icon behind it shows, and
				// a later player reward turns it back on.
				m_BonusImages[num].gameObject.SetActive(false);
				ItemUtility.UpdateItemIcon(m_BonusIcons[num], Items.Get( data.item_id ).icon );
			}

			// countLabels must be as long as _data, but its entries may be unassigned; a missing
			// label only skips the count text.
			if(countLabels[num]){
				countLabels[num].text = string.Format(TextResources.Change("COMMON_COUNT"), data.cnt);
			}
			++num;
		}
		// The title source is chosen in this order: a special match first, then a normal quest
		// when QuestId is non-zero, and otherwise the special quest named by SpecialQuestId.
		if( TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.SpecialMatch ){
			questName.text = SpecialMatchNames.Change( GameStateManager.Instance.SpecialMatchId );
			fotterComment.GetComponent<CTLocalize>().enabled = false;
			fotterComment.text = DataBase.TextResources.Change("SPECIAL_MATCH_GET_CONGRATULATION");
		}else if( GameStateManager.Instance.QuestId != 0 ){
			if( questName ){
				questName.text = QuestNames.Change( GameStateManager.Instance.QuestId );
			}
			if( groupName ){
				groupName.text = QuestGroupNames.Change( GameStateManager.Instance.GroupId );
			}
            if ( teamPoint ){
                // The label is the win_team_point value followed by the points suffix, so 30
                // becomes "30" plus that suffix.
                teamPoint.text = Quests.Get(GameStateManager.Instance.QuestId).win_team_point.ToString()+TextResources.Change("COMMON_POINTS_ENGLISH");

            }
            
            
		}else{
			if( questName ){
				questName.text = SpecialQuestNames.Change( GameStateManager.Instance.SpecialQuestId );
			}
			if( groupName ){
				groupName.text = SpecialQuestGroupNames.Change( GameStateManager.Instance.GroupId );
			}
            if ( teamPoint ){
                teamPoint.text = SpecialQuests.Get(GameStateManager.Instance.SpecialQuestId).win_team_point.ToString()+TextResources.Change("COMMON_POINTS_ENGLISH");
            }
		}

		if( grid ){
			grid.Reposition ();
		}

		// At zero scale the window stays invisible until StartScale plays the tween.
		gameObject.transform.localScale = new Vector3( 0f, 0f, 0f );

		if( callback != null ){
			callback();
		}

		m_isCreateEnd = true;
	}

	/// <summary>
	/// Only active slots are touched. The face texture object is destroyed, while the item icon
	/// reference is only cleared.
	/// </summary>
	public void ClearAwardData () {
		for( int i = 0; i < m_Awards.Length; i++ ){
			if( m_Awards[i].activeSelf ){
				Destroy (m_BonusImages[i].mainTexture);
				m_BonusIcons[i].mainTexture = null;
				m_Awards[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// ボタン用メソッド
	/// </summary>
	public void OnClickButton()
	{
		// The handler is added as one-shot, so it fires once for this close and is then removed.
		EventDelegate.Add( gameObject.GetComponent<TweenScale>().onFinished, MoveEndAwardWindow, true );
		gameObject.GetComponent<TweenScale>().PlayReverse();
		m_isCreateEnd = false;
	}

    /// <summary>
    /// クエス開始時のスケールアニメ
    /// </summary>
    public void StartScale()
    {
        // MoveEndAwardWindow hides the root on close, so the root is turned back on here before
        // the tween plays again.
        if (!m_AwardUIRoot.activeSelf)
            m_AwardUIRoot.SetActive(true);
        gameObject.GetComponent<TweenScale>().PlayForward();
    }

	/// <summary>
	/// 報酬ウィンドウ閉じる
	/// </summary>
	void MoveEndAwardWindow()
	{
		// endCallback runs before the root is hidden. It is nulled afterwards, so a later close
		// does nothing unless a new one is assigned.
		if( endCallback != null ){
			endCallback ();
			endCallback = null;
		}
		m_AwardUIRoot.SetActive( false );
	}
}
