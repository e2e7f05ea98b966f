using UnityEngine;

/// <summary>
/// Spins the loading image in steps rather than smoothly.
/// </summary>
public class LoadingMove : MonoBehaviour {


	#region 宣言
	/// <summary>
	/// 定数宣言
	/// </summary>
	private const float SPEED = 180f; // 移動スピード
	private const float MAX_Z_ROTATE = 180f; // Z軸の最大値

	public GameObject mLoadingObj; // ローディング画像のGameObject
	/// <summary>
	/// 変数宣言
	/// </summary>
	float z; // Z軸
	float rotZ; // Quaternion.Euler用の値
	#endregion;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate()
	{
		RotateMove ();
	}

	/// <summary>
	/// 回転させる処理
	/// </summary>
	public void RotateMove()
	{
		// Z軸の値を変更する
		z -= SPEED * Time.deltaTime;

		// あるMAX値を超えたら戻す
		if(z <= -MAX_Z_ROTATE)
		{
			// Wraps from -180 to +180 so the angle stays within one turn.
			z = MAX_Z_ROTATE;
		}

		// 60度単位で回転させる
		rotZ = Mathf.FloorToInt(z / 60) * 60;
		Quaternion quate = Quaternion.Euler(0, 0, rotZ);
		mLoadingObj.transform.localRotation = quate;

	}
}
