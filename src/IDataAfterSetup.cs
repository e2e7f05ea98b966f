using DataBase;

/// <summary>
/// GameManager -> Setup 後のデータ処理用インターフェース
/// </summary>
public interface IDataAfterSetup {
	/// <summary>
	/// Runs after GameManager setup has finished, so the data it reads is already loaded.
	/// </summary>
	void AfterSetup();
}
