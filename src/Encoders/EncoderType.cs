namespace Encoders {

	/// <summary>
	/// 暗号化タイプの定義です。
	/// </summary>
	public enum EncoderType {
		/// <summary>
		/// Encoder kinds. MD5 and SHA1 are hashes, so their output cannot be turned back.
		/// </summary>
		XOR,
		DES,
		RC2,
		TripleDES,
		RSA,
		MD5,
		SHA1
	}
}
