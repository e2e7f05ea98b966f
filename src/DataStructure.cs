/*
 * Plain data holders for cut scene patterns: CutScenePatternData describes one pattern and holds
 * its list of CutSceneSequenceData steps. CutScenePatternDataFactory fills CutScenePatternData
 * from JSON text through JsonUtil. CutSceneSequenceData can be created empty, from every value at
 * once, or copied field by field from a CutSceneSequenceDataMono.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutScenePatternData
{
	public int Id;
	public int SubId;
	public float TimeUntilAction;

    /// <summary>
    /// Controll cut scene fields; the camera manager's local loader reads matching fields from
    /// CutScenePatternDataMono to pick the clip path.
    /// </summary>
    public int ControllCutSceneId;
    public int ControllCutSceneSubId;
    public int ControllCutSceneType;

	//クラッチタイム
	public float LeftTimeForClutch;

	/// <summary>
	/// Four numbered position slots per side, own and opponent.
	/// </summary>
	public int SetOwnPositionId_1;
	public int SetOwnPositionId_2;
	public int SetOwnPositionId_3;
    public int SetOwnPositionId_4;

	public int SetOpponentPositionId_1;
	public int SetOpponentPositionId_2;
	public int SetOpponentPositionId_3;
    public int SetOpponentPositionId_4;

	/// <summary>
	/// Ordered player sequence steps; as a reference field it stays null unless the data or a
	/// caller sets it.
	/// </summary>
	public List<CutSceneSequenceData> PlayerSequenceDatas;

}


public class CutSceneSequenceData
{
	public int		PositionId;
	public int		MotionHandTypeId;
	public int		MotionCategoryId;
	public int		MotionId;
	public int		MotionTypeId;
	public int		TargetPlayerPositionId;
	public float	PosX;
	public float	PosY;
	public float	PosZ;
	public float	Angle;
	public float	Duration;
	public float	BallMoveSpeed;
	public float	BallMoveHeight;
	public float	BallGravitySpeed;
	public int		GestureCategoryId;
	public int		GestureId;
	public int 		GestureTargetPlayerPositionId;
	public float 	GestureAngleX;
	public float 	GestureAngleY;
	public float 	GestureAngleZ;
    public int      CompareParamId;

	/// <summary>
	/// Leaves every field at its default of zero.
	/// </summary>
	public CutSceneSequenceData(){}

	/// <summary>
	/// Parameters map one to one onto the fields in declaration order.
	/// </summary>
	public CutSceneSequenceData( int positionId, int motionHandTypeId, int motionCategoryId, int motionId, int motionTypeId, int targetPlayerPositionId, float posX, float posY, float posZ, 
	                             float angle, float duration, float ballMoveSpeed, float ballMoveHeight , float ballGravitySpeed, int gestureCategoryId, int gestureId, int gestureTargetPlayerPositionId, 
	                             float gestureAngleX, float gestureAngleY, float gestureAngleZ, int compareParamId )
	{
		PositionId = positionId;
		MotionHandTypeId = motionHandTypeId;
		MotionCategoryId = motionCategoryId;
		MotionId = motionId;
		MotionTypeId = motionTypeId;
		TargetPlayerPositionId = targetPlayerPositionId;
		PosX = posX;
		PosY = posY;
		PosZ = posZ;
		Angle = angle;
		Duration = duration;
		BallMoveSpeed = ballMoveSpeed;
		BallMoveHeight = ballMoveHeight;
		BallGravitySpeed = ballGravitySpeed;
		GestureCategoryId = gestureCategoryId;
		GestureId = gestureId;
		GestureTargetPlayerPositionId = gestureTargetPlayerPositionId;
		GestureAngleX = gestureAngleX;
		GestureAngleY = gestureAngleY;
		GestureAngleZ = gestureAngleZ;
        CompareParamId = compareParamId;
	}

	/// <summary>
	/// Copies every field from the Mono form, including CompareParamId; a new field has to be added
	/// here and in the other constructor too.
	/// </summary>
	public CutSceneSequenceData( CutSceneSequenceDataMono monoData )
	{
		PositionId = monoData.PositionId;
		MotionHandTypeId = monoData.MotionHandTypeId;
		MotionCategoryId = monoData.MotionCategoryId;
		MotionId = monoData.MotionId;
		MotionTypeId = monoData.MotionTypeId;
		TargetPlayerPositionId = monoData.TargetPlayerPositionId;
		PosX = monoData.PosX;
		PosY = monoData.PosY;
		PosZ = monoData.PosZ;
		Angle = monoData.Angle;
		Duration = monoData.Duration;
		BallMoveSpeed = monoData.BallMoveSpeed;
		BallMoveHeight = monoData.BallMoveHeight;
		BallGravitySpeed = monoData.BallGravitySpeed;
		GestureCategoryId = monoData.GestureCategoryId;
		GestureId = monoData.GestureId;
		GestureTargetPlayerPositionId = monoData.GestureTargetPlayerPositionId;
		GestureAngleX = monoData.GestureAngleX;
		GestureAngleY = monoData.GestureAngleY;
		GestureAngleZ = monoData.GestureAngleZ;
        CompareParamId = monoData.CompareParamId;
	}
	
}
