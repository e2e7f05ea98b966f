namespace DataBase {
	/// <summary>
	/// 言語コード
	/// </summary>
	public enum Region {
		#region Labels

		/// <summary>
		/// 中国語（台湾
		/// </summary>
		[System.ComponentModel.Description (@"台灣語（英文名）")]
		zh_TW_en = 0,

		/// <summary>
		/// Description for zh_TW
		/// </summary>
		[System.ComponentModel.Description (@"台灣語")]
		zh_TW = 1,
		#endregion
	}
}
