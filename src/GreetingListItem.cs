using UnityEngine;

/// <summary>
/// One pooled row of the greeting list; it keeps its greeting ID so the tick follows the data when
/// the row is reused.
/// </summary>
public class GreetingListItem : CListBaseObj
{
	#region SerializeField
	[SerializeField]
												private UISprite	SelectIcon			= null;
	#endregion

	#region LocalParam

	/// <summary>
	/// Holds the greeting ID, not a list index, so it is compared with __GreetingMessageData.ID.
	/// </summary>
	private int									m_selectGreetingIndex	= 0;			// 挨拶メッセージのid, この指定されたidとリストを表示するポップアップリストのidを判定する

	#endregion

	/// <summary>
	/// リストのアイテムの初期化処理
	/// </summary>
	protected	override void	init()
	{
		base.init();
	}

	void Start()
	{
		// リストアイテムの初期化処理
		init();
	}

	/// <summary>
	/// 終了処理（キル処理）
	/// </summary>
	protected override void kill()
	{
		base.kill();
	}
		
	/// <summary>
	///スクリプトを消す時の挙動
	/// </summary>
	void OnDestroy()
	{
		// キルを実行
		kill();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// 動いていないと処理しない
		if( !base.moveCheck() ) return;

		// 表示非表示を切り替える
		base.checkVisibilty();
	}

	/// <summary>
	/// 押した際に呼ばれるコールバック
	/// </summary>
	void OnClick()
	{
		// クリックしたときの挙動
		m_listCreator.itemClicked( ItemDataIndex );
	}


	/// <summary>
	/// 挨拶メッセージをセレクトしたかの判定
	/// </summary>
	/// <param name="in_isEnable">true = selected , false = non selected</param>
	public void CheckGreetingMessageSelect( bool in_isEnable )
	{
		// Sets the tick directly; Update's CheckListActive overwrites it the next frame from the
		// selected ID.
		SelectIcon.enabled = in_isEnable;
	}
		
	/// <summary>
	///  選択された挨拶メッセージのIDと一致する時だけチェックマークを表示する
	/// </summary>
	/// <param name="in_greetingIndex">選択された挨拶メッセージのID</param>
	public void CheckListActive( int in_greetingIndex	)
	{
		// Shows the tick only when this row's data ID matches the selected ID.
		SelectIcon.enabled = ( m_selectGreetingIndex == in_greetingIndex );
	}

	/// <summary>
	/// リストのアイテムにデータを設定する
	/// </summary>
	/// <param name="in_listOneData">In_list one data.</param>
	public override	void	setUpListData( object in_listOneData )
	{
		// そもそもデータが無ければ処理しない
		if( in_listOneData == null )	return;
		
		// 挨拶メッセージクラスとしてキャスト
		GreetingDataList.__GreetingMessageData Data = in_listOneData as GreetingDataList.__GreetingMessageData;

		// リストの値に設定できなければ 処理しない
		if( Data == null )	return;

		// 挨拶メッセージを代入
		m_baseLabel.text		= Data.GreetingMessage;

		// 挨拶メッセージのIDを代入して変数で受け取る
		m_selectGreetingIndex	= Data.ID;

		// 初期化したとして チェックマークをかけない
		SelectIcon.enabled		= false;

		// レイヤーをセットする
		ChangeLayersChildlen( gameObject, LayerMask.LayerToName( this.transform.parent.gameObject.layer ) );

	}

	/// <summary>
	/// レイヤーチェンジを子供にも適用する。
	/// </summary>
	/// <param name="in_obj">In_obj.</param>
	/// <param name="in_layerName">In_layer name.</param>
	void ChangeLayersChildlen( GameObject in_obj ,  string in_layerName )
	{
		// nullなら処理しない
		if( in_obj == null ) return;

		// 親のレイヤーを設定
		in_obj.layer = LayerMask.NameToLayer( in_layerName );
		
		// 子供のパーツすべて ループで再帰する
		foreach ( Transform child in in_obj.transform ) {
			// nullなら処理しない
			if( child == null ) continue;
			
			// Recurses into every child so the whole row uses the list's layer and is drawn by
			// that layer's camera.
			this.ChangeLayersChildlen( child.gameObject , in_layerName );
		}
	}
}
