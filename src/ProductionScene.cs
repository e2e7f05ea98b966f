/*
 * Hosts one production layer and drives it. Start waits for the scene load and then starts the
 * game, whose callback runs Initial. Initial picks the layer by enum index, waits while it is
 * networking, then runs its LoadAsset. mIsFinishInitial keeps FixedUpdate, Update and LateUpdate
 * from forwarding time steps to the layer until loading ends. IsFinishLoadingAsset exposes that
 * same flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProductionScene : MonoBehaviour
{
	/// <summary>
	/// Each value is cast to int to index mProductionLayers, so ChampionsWin (0) uses element 0,
	/// and the array order must match this enum.
	/// </summary>
	public enum ProductionType
	{
		ChampionsWin,
	}

	[SerializeField]
	private GameObject mObjectSpawn = null;

	[SerializeField]
	private ProductionBaseLayer[] mProductionLayers = null;
	[Header( "For Debug( リプレイする時には「Rキー」を押してください )" )]
	public bool IsDebug = false;
	public int IsDebugState = 0;

	[SerializeField]
	private ProductionCamera mProductionCamera = null;

	private ProductionBaseLayer mCurrentLayer = null;
	private bool mIsFinishInitial = false;

	private Animation mCameraAnimation = null;

	//------------------------------- method of monobehaviour.
	private IEnumerator Start()
	{
		// Fades out with zero duration so the screen starts covered while loading.
		Singleton<FadeManager>.Instance.FadeOut( 0f );

		Singleton<GameStateManager>.Instance.CallBackAndroidKey = null;
		while( Singleton<GameStateManager>.Instance.IsFinishSceneLoad == false )
		{
			yield return true;
		}

		LoadingManager.Instance.SceneChangeLoadingDraw();
		Singleton<GameStateManager>.Instance.StartGame( () => StartCoroutine( Initial(ProductionType.ChampionsWin) ) );
	}

	public IEnumerator Initial( ProductionType type )
	{
		mIsFinishInitial = false;
		ChangeLayer( type );

		while( mCurrentLayer.IsNetworking() )
		{
			yield return true;
		}

		yield return StartCoroutine( mCurrentLayer.LoadAsset() );
		mIsFinishInitial = true;
	}

	private void FixedUpdate()
	{
		if( mCurrentLayer == null )
		{
			return;
		}

		if( mIsFinishInitial == false )
		{
			return;
		}

		float time = Time.fixedDeltaTime;
		mCurrentLayer.LayerFixedUpdate( time );
	}

	private void Update()
	{
		if( IsDebug )
		{
			if( Input.GetKeyDown( KeyCode.R ) )
			{
				// Debug replay: runs the layer's Initial again without reloading assets. In the
				// champions layer this resets the particles and camera and sets STATE_START.
				mCurrentLayer.Initial( this );
			}
		}

		if( mCurrentLayer == null )
		{
			return;
		}

		if( mIsFinishInitial == false )
		{
			return;
		}

		float time = Time.deltaTime;
		mCurrentLayer.LayerUpdate( time );
	}

	private void LateUpdate()
	{
		if( mCurrentLayer == null )
		{
			return;
		}

		if( mIsFinishInitial == false )
		{
			return;
		}

		float time = Time.deltaTime;
		mCurrentLayer.LayerLateUpdate( time );
	}

	//------------------------------- method of member.
	private void OnDestroy()
	{
		if( mCurrentLayer == null )
		{
			return;
		}

		mCurrentLayer.Destroy();
	}

	//------------------------------- method of member.
	private void ChangeLayer(ProductionType type)
	{
		// The layer is chosen by the enum's int value and initialized before Initial checks
		// IsNetworking and loads its assets.
		mCurrentLayer = mProductionLayers[(int)type];
		mCurrentLayer.Initial( this );
	}

	public GameObject GetObjectSpawn()
	{
		return mObjectSpawn;
	}

	public ProductionCamera GetProductionCamera()
	{
		return mProductionCamera;
	}

	public bool IsFinishLoadingAsset()
	{
		return mIsFinishInitial;
	}
}
