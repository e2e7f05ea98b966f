namespace DialogParam
{
	/// <summary>
	/// ウィンドウアニメーション
	/// </summary>
	public enum WINDOW_ANIM
	{
		/// <summary>
		/// アニメーションなし
		/// </summary>
		NO,

		/// <summary>
		/// 垂直
		/// </summary>
		VIRTICAL,

		/// <summary>
		/// 水平
		/// </summary>
		HORIZONTAL,

		/// <summary>
		/// 全体
		/// </summary>
		ALL,

		/// <summary>
		/// 非表示
		/// </summary>
		Hide
	};
}
