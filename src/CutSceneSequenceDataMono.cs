/*
 * Mirrors one CutSceneSequenceData entry as serialized MonoBehaviour fields. SetParam copies the
 * data object's values into them.
 */
using UnityEngine;

/*------------------------------------------------
// シーケンスデータ(Mono)
------------------------------------------------*/
public class CutSceneSequenceDataMono : MonoBehaviour
{
	[SerializeField]
	public int PositionId = 0;

	[SerializeField]
	public int MotionHandTypeId;

	[SerializeField]
	public int MotionCategoryId;

	[SerializeField]
	public int MotionId;

	[SerializeField]
	public int MotionTypeId;

	[SerializeField]
	public int TargetPlayerPositionId;

	[SerializeField]
	public float PosX;

	[SerializeField]
	public float PosY;

	[SerializeField]
	public float PosZ;

	[SerializeField]
	public float Angle;

	[SerializeField]
	public float Duration;

	[SerializeField]
	public float BallMoveSpeed;

	[SerializeField]
	public float BallMoveHeight;

	[SerializeField]
	public float BallGravitySpeed;

	[SerializeField]
	public int GestureCategoryId;

	[SerializeField]
	public int GestureId;

	[SerializeField]
	public int GestureTargetPlayerPositionId;

	[SerializeField]
	public float GestureAngleX;

	[SerializeField]
	public float GestureAngleY;

	[SerializeField]
	public float GestureAngleZ;

	[SerializeField]
	public int CompareParamId;


	/// <summary>
	/// セットアップデータからパラメーターをセット
	/// </summary>
	public void SetParam(CutSceneSequenceData data)
	{
		// Copies all 21 values one-to-one by matching name, overwriting whatever the inspector
		// held; data must not be null, because this first member access would throw
		// NullReferenceException.
		PositionId = data.PositionId;

		MotionHandTypeId = data.MotionHandTypeId;

		MotionCategoryId = data.MotionCategoryId;

		MotionId = data.MotionId;

		MotionTypeId = data.MotionTypeId;

		TargetPlayerPositionId = data.TargetPlayerPositionId;

		PosX = data.PosX;

		PosY = data.PosY;

		PosZ = data.PosZ;

		Angle = data.Angle;

		Duration = data.Duration;

		BallMoveSpeed = data.BallMoveSpeed;

		BallMoveHeight = data.BallMoveHeight;

		BallGravitySpeed = data.BallGravitySpeed;

		GestureCategoryId = data.GestureCategoryId;

		GestureId = data.GestureId;

		GestureTargetPlayerPositionId = data.GestureTargetPlayerPositionId;

		GestureAngleX = data.GestureAngleX;

		GestureAngleY = data.GestureAngleY;

		GestureAngleZ = data.GestureAngleZ;

		CompareParamId = data.CompareParamId;
	}


}
