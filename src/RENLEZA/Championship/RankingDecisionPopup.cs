/*
 * Full-screen popup that shows a navigator character in a set pose and reports a tap on its area
 * through the Tapped event.
 */
using UnityEngine;

namespace RENLEZA.Championship
{
	[RequireComponent(typeof(BoxCollider))]
	public class RankingDecisionPopup : Popups.BlackWindowPopup
	{
	    /// <summary>
	    /// ナビゲーターキャラクターのポーズ番号
	    /// </summary>
	    public enum NavigatePose
	    {
	        /// <summary>
	        /// Pose number for the state where the ranking is still being tallied;
	        /// m_navigatorCharacterPose stores the same kind of number.
	        /// </summary>
	        DecisionPending = 2,	// ランキング集計中
	    }

	    // ----- デリゲートの定義 -----
	    public delegate void TappedDelegate(RankingDecisionPopup popup);

	    // ----- イベントの定義 -----

	    /// <summary>
	    /// タップされたときに呼ばれる
	    /// </summary>
	    public event TappedDelegate Tapped;

	    // プロパティ
	    private NavigatorController m_navigator;
	    /// <summary>
	    /// ナビゲーターキャラクターを返す
	    /// </summary>
	    public NavigatorController Navigator
	    {
	        get
	        {
	            // Looked up on first use and cached; the search runs again as long as nothing has
	            // been found.
	            if (m_navigator == null)
	            {
	                m_navigator = Utility.GetComponentInChildren<NavigatorController>(this, true);
	            }
	            return m_navigator;
	        }
	    }

	    // プロパティ
	    private BoxCollider m_tapCollider;
	    /// <summary>
	    /// タップコライダーを返す
	    /// </summary>
	    public BoxCollider TapCollider
	    {
	        get
	        {
	            if (m_tapCollider == null)
	            {
	                // RequireComponent ensures that this object carries a BoxCollider to return.
	                m_tapCollider = this.GetComponent<BoxCollider>();
	            }
	            return m_tapCollider;
	        }
	    }

	    [Header("--- ナビゲーターキャラクターのポーズ ---")]
	    [SerializeField]
	    private int m_navigatorCharacterPose = 1;

	    public void Setup()
	    {
	        this.Navigator.CurrentPose = m_navigatorCharacterPose;
	        UIPanel panel = this.GetComponentInParent<UIPanel>();
	        // Sizing the collider to the parent panel's view lets a tap anywhere in the panel land
	        // on this popup; Setup needs a UIPanel among the parents.
	        this.TapCollider.size = panel.GetViewSize();
	    }
	    
	    
	    /// <summary>
	    /// OK/戻る ボタンのクリック時に呼び出される
	    /// </summary>
	    public void OnClick()
	    {
	        Debug.Log("<color=gray>OnClick</color> " + this);
	        Back();
	    }

		public void Back()
		{
			Debug.Log("<color=gray>Back</color> " + this);
			// OnClick and Back both end here, so subscribers see a single Tapped event either way;
			// with no subscriber, nothing happens.
			this.OnTapped();
		}

	    /// <summary>
	    /// Tapped イベントを発生させる
	    /// </summary>
	    protected virtual void OnTapped()
	    {
	        if (Tapped != null)
	        {
	            Tapped(this);
	        }
	    }
	}
}
