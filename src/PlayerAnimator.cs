/*
 * Keeps one Animator per basketball position, taken from the children of five assigned objects,
 * and plays a fixed default state on each during Awake. Per-position methods turn a "name_number"
 * string into a trigger plus a Motion_Number integer. AnimationComplete forwards to OnAnimationEnd
 * if it is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAnimator : MonoBehaviour
{
	[SerializeField]
	GameObject positionSG;
	[SerializeField]
	GameObject positionSF;
	[SerializeField]
	GameObject positionPG;
	[SerializeField]
	GameObject positionPF;
	[SerializeField]
	GameObject positionC;

	Dictionary<PositionId, Animator> animators;

    public System.Action OnAnimationEnd { get; set; }

	public void Awake()
	{
		animators = new Dictionary<PositionId, Animator>
		{
			{ PositionId.PointGuard,  		positionPG.GetComponentInChildren<Animator>() },
			{ PositionId.PowerForward, 		positionPF.GetComponentInChildren<Animator>() },
			{ PositionId.ShootingGuard, 	positionSG.GetComponentInChildren<Animator>() },
			{ PositionId.SmallForward, 		positionSF.GetComponentInChildren<Animator>() },
			{ PositionId.Center, 			positionC.GetComponentInChildren<Animator>() },
		};

		// Runs after the dictionary is filled, because it looks animators up by position.
		SetDefaultAnimation();
	}
    
    // 通知受け取り用はpubulicにしとく
    public void AnimationComplete()
    {
        // Does nothing when no handler has been assigned.
        if(OnAnimationEnd != null)
        {
            OnAnimationEnd();            
        }
    }
    
    void ChangeAnimation(PositionId _position, string _state)
    {
		// Example: "shoot_2" sets trigger "shoot" and Motion_Number 2; a string without '_' or
		// with a non-numeric suffix throws.
		string stateName = _state.Split ('_')[0];
		int stateNumber = int.Parse(_state.Split ('_')[1]);
		
        // Throws if the position was not registered in Awake.
        animators[_position].SetTrigger(stateName);
        animators[_position].SetInteger ("Motion_Number", stateNumber);
    }
    
    void SetDefaultAnimation()
    {
		animators[PositionId.PointGuard].Play("idle_01");
		animators[PositionId.PowerForward].Play("pose_05");
		animators[PositionId.ShootingGuard].Play("idle_03");
		animators[PositionId.SmallForward].Play("idle_02");
		animators[PositionId.Center].Play("idle_04");
    }

    public void ChangeAnimation_PG(string _state)
    {
		ChangeAnimation(PositionId.PointGuard, _state);
    }
    
    public void ChangeAnimation_PF(string _state)
    {
		ChangeAnimation(PositionId.PowerForward, _state);
    }

    public void ChangeAnimation_SG(string _state)
    {
		ChangeAnimation(PositionId.ShootingGuard, _state);
    }

    public void ChangeAnimation_C(string _state)
    {
		ChangeAnimation(PositionId.Center, _state);
    }

    public void ChangeAnimation_SF(string _state)
    {
		ChangeAnimation(PositionId.SmallForward, _state);
    }
}
