/*
 * Holds three serialized particle objects, one for the ball and two for players, and moves them
 * under a given parent before they are played or stopped. Ball particles sit at the parent's
 * origin and player particles sit 0.02 units above it. DeployParticleOrigin gathers all three back
 * under this manager.
 */
using UnityEngine;

public class CutSceneParticleManager : MonoBehaviour 
{
	//==========================================
	// パーティクル
	//==========================================
	[SerializeField]	private ParticleObject mPlayerParticleObject;		//プレイヤーのパーティクル
	[SerializeField]	private ParticleObject mOpponentPlayerParticleObject;		//プレイヤーのパーティクル
	[SerializeField]	private ParticleObject mBallParticleObject;		//ボールのパーティクル

	public void DeployBallParticle(GameObject parent)
	{
		ChangeParent(mBallParticleObject.gameObject, parent);
	}

	public void DeployPlayerParticle(GameObject parent)
	{
		ChangeParentForPlayer(mPlayerParticleObject.gameObject, parent);
	}

	public void DeployOpponentPlayerParticle(GameObject parent)
	{
		ChangeParentForPlayer(mOpponentPlayerParticleObject.gameObject, parent);
	}

	public void DeployParticleOrigin()
	{
		DeployBallParticle(this.gameObject);
		DeployPlayerParticle(this.gameObject);
		DeployOpponentPlayerParticle(this.gameObject);
	}

	public void PlayBallParticle()
	{
		// The ball effect uses the loop-aware play and stop calls of ParticleObject, while the
		// player effects use plain Play and Stop.
		mBallParticleObject.PlayForLoop(false);
	}

	public void PlayPlayerParticle()
	{
		mPlayerParticleObject.Play();
	}

	public void PlayOpponentPlayerParticle()
	{
		mOpponentPlayerParticleObject.Play();
	}

	public void StopBallParticle()
	{
		mBallParticleObject.StopForLoop(true, false);
	}

	public void StopPlayerParticle()
	{
		mPlayerParticleObject.Stop();
	}

	public void StopOpponentPlayerParticle()
	{
		mOpponentPlayerParticleObject.Stop();
	}

	/// <summary>
	/// パーティクルの親を変更する
	/// </summary>
	private void ChangeParent(GameObject changeObject, GameObject parent)
	{
		// After reparenting, local rotation and scale are reset, so the effect takes on the new
		// parent's orientation and scale. The two helpers differ only in the local offset.
		changeObject.transform.parent		= parent.transform;
		changeObject.transform.localPosition= Vector3.zero;
		changeObject.transform.localRotation= Quaternion.identity;
		changeObject.transform.localScale	= Vector3.one;
	}
	/// <summary>
	/// パーティクルの親を変更する
	/// </summary>
	private void ChangeParentForPlayer(GameObject changeObject, GameObject parent)
	{
		changeObject.transform.parent		= parent.transform;
		changeObject.transform.localPosition= new Vector3(0.0f, 0.02f, 0.0f);
		changeObject.transform.localRotation= Quaternion.identity;
		changeObject.transform.localScale	= Vector3.one;
	}
}
