namespace DialogParam
{
	/// <summary>
	/// ダイアログのボタンの数
	/// </summary>
	public enum BUTTON_NUM
	{
		/// <summary>
		/// ボタン１
		/// </summary>
		ONE,

		/// <summary>
		/// ボタン２
		/// </summary>
		TWO
	};
}
