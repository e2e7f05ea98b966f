namespace DialogParam
{
	/// <summary>
	/// ダイアログのボタンの種類
	/// </summary>
	public enum BUTTON_TYPE
	{
		/// <summary>
		/// 左側のボタン
		/// </summary>
		LEFT,

		/// <summary>
		/// 右側のボタン
		/// </summary>
		RIGHT
	};
}
