/*
 * Abstract base for a scripted production layer that builds a stadium, a ball and player models,
 * then drives their motions each frame. A subclass must set the scene data list, player id array
 * and path formats in CreateSequenceData, because LoadAsset reads them right after calling it.
 * LoadAsset loads one camera clip per scene data entry and the screen texture, creates the
 * objects, waits until the player list is ready, and then initialises the stadium, the players and
 * the ball. Initial must run first because LoadAsset uses the scene's spawn object and camera. The
 * update methods and ResetMotion do nothing until IsBasketPlayerCountMax passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DataBase;

public abstract class ProductionBaseLayer : MonoBehaviour
{
	#region member variable
	private AssetBundleLoader mAssetBundleLoader;				//アセットローダー実体参照

	private List<BasketPlayerObject> mBasketPlayers;			//バスケットプレイヤーオブジェクト群
	private BasketBallObject mBasketBall;						//バスケットボールオブジェクト

	private DraftStadium mStadium;                      //スタジアム

	private Texture2D mScreenTexture;                           //画面テクスチャ
	#endregion

	#region protected member variable
	/// <summary>
	/// Stays -1 until a subclass calls ChangeState.
	/// </summary>
	protected int mCurrentState = -1;			//現在のプロダクション状態
	protected ProductionScene mProductionScene;					//プロダクションシーン実体
	protected List<ProductionSceneData> mProductionSceneDatas;
	protected int mOriginTeamId = 1;
	protected int mProductionDataIndex;
	/// <summary>
	/// Slot 0 is never generated; players exist only at indices 1 to Length-1.
	/// </summary>
	protected int[] mCreatePlayerIds;				//生成プレイヤーリスト

	protected string mLoadCameraPathFormat;                         //読み込みカメラパスフォーマット
	protected string mLoadScreenTextureFormat;						//画面テクスチャフォーマット

	protected int mStep;										//ステップ
	protected int mSubStep;										//サブステップ
	protected float mTime;										//レイヤ内時間
	protected bool mIsNetworking;
	#endregion

	#region abstract function
	protected abstract void CreateSequenceData();				//シーケンスデータ生成
	#endregion


	#region virtual function
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="scene"></param>
	public virtual void Initial(ProductionScene scene)
	{
		mProductionScene = scene;		
		mProductionDataIndex = 0;
		mCurrentState = -1;
		mStep = 0;
		mSubStep = 0;
		mTime = 0.0f;
		mOriginTeamId = 1;
		mIsNetworking = false;
	}

	/// <summary>
	/// アセット読み込み
	/// </summary>
	public virtual IEnumerator LoadAsset()
	{
		// パスデータフォーマットから各データの作成
		CreateSequenceData ();

		LoadCameraClip ();

		LoadScreenTexture (1);

		// 各オブジェクトの生成
		CreateStadium ();
		CreateBasketBall ();

		// When mBasketPlayers already exists, as on a second load without Destroy, this coroutine
		// creates nothing and the old players are reused.
		yield return StartCoroutine (CreatePlayerByPlayerId ());

		// Guard so the stadium and players are not initialised until every slot from 1 onward is
		// filled and the list reaches its full length.
		while (IsBasketPlayerCountMax () == false) {
			yield return true;
		}

		yield return StartCoroutine (mStadium.Initial (mProductionScene.GetObjectSpawn (), false, Scroll.TEXTURE_ID.CHAMPIONS_WIN, mOriginTeamId, true));

		mStadium.ChangeScrollMoveSpeedForChampionsWin (0.05f);
		mStadium.SetScreenTexture (mScreenTexture);

		// Uses the entry at mProductionDataIndex, which Initial sets to 0; players whose index has
		// no key in the sequence data are left uninitialised.
		InitialPlayers (mProductionSceneDatas [mProductionDataIndex].ProductionSequenceDatas);

		InitialBasketBall ();

		mBasketBall.SetActiveShadow (false);
	}

	/// <summary>
	/// 後始末
	/// </summary>
	public void Destroy()
	{
		// ボール
		if (mBasketBall != null)
		{
			// The ball's whole GameObject is destroyed here, as with the players and the
			// stadium.
			Destroy(mBasketBall.gameObject);
			mBasketBall = null;
		}

		// プレイヤー
		if (mBasketPlayers != null)
		{
			for (int i = 0; i < mBasketPlayers.Count; i++)
			{
				if (mBasketPlayers[i] != null)
				{
					Destroy(mBasketPlayers[i].gameObject);
				}
			}

			// Setting the list to null lets a later LoadAsset build a fresh set of players.
			mBasketPlayers.Clear();
			mBasketPlayers = null;
		}
		
		// スタジアム
		if(mStadium != null)
		{
			Destroy(mStadium.gameObject);
			mStadium = null;
		}
	}

	/// <summary>
	/// レイヤーの更新
	/// </summary>
	/// <param name="time">Time.</param>
	public virtual void LayerFixedUpdate(float time)
	{	
		// Returns early while players are still being generated, so FixedUpdateMotion never runs
		// on a partly built list.
		if (IsBasketPlayerCountMax () == false) 
		{
			return;
		}

		for (int i = 0; i < mBasketPlayers.Count; i++)
		{
			if (mBasketPlayers[i] != null)
			{
				mBasketPlayers[i].FixedUpdateMotion(time);
			}
		}
	}

	/// <summary>
	/// In this base class it only performs the readiness check.
	/// </summary>
	public virtual void LayerUpdate(float time)
	{	
		if (IsBasketPlayerCountMax () == false) 
		{
			return;
		}
	}

	/// <summary>
	/// レイヤーの更新
	/// </summary>
	/// <param name="time">Time.</param>
	public virtual void LayerLateUpdate(float time)
	{	
		if (IsBasketPlayerCountMax () == false) 
		{
			return;
		}		

		for (int i = 0; i < mBasketPlayers.Count; i++)
		{
			if (mBasketPlayers[i] != null)
			{
				mBasketPlayers[i].LateUpdateMotion(time);
			}
		}
	}
	#endregion

	public void StartActionPlayers()
	{
		for (int i = 0; i < mBasketPlayers.Count; i++)
		{
			if (mBasketPlayers[i] != null)
			{
				mBasketPlayers[i].StartMotion();
			}
		}
	}

	public bool IsNetworking()
	{
		return mIsNetworking;
	}

	#region protected function
	/// <summary>
	/// 状態遷移
	/// </summary>
	/// <param name="state"></param>
	protected void ChangeState(int state)
	{
		// Entering a state restarts its step, sub-step and timer at zero.
		mCurrentState = state;
		mStep = 0;
		mSubStep = 0;
		mTime = 0.0f;
	}

	protected void ResetMotion()
	{		
		if (IsBasketPlayerCountMax () == false) 
		{
			return;
		}

		for (int i = 0; i < mBasketPlayers.Count; i++)
		{
			if (mBasketPlayers[i] != null)
			{
				mBasketPlayers[i].ResetAnimation();
			}
		}
		// The ball is reset only once the player list is ready.
		mBasketBall.ResetAnimation();
	}

	protected void InitialPlayers(Dictionary<int, List<CutSceneSequenceData>> productionSequenceDatas)
	{
		for (int i = 0; i < mBasketPlayers.Count; i++)
		{
			if (mBasketPlayers[i] != null && productionSequenceDatas.ContainsKey (i)) 
			{
				// The cast gives the null argument the CutScene type; each player receives the
				// shared player list and ball, plus its own sequence list.
				mBasketPlayers[i].Initial((CutScene)null, mBasketPlayers, mBasketBall, productionSequenceDatas [i]);
			}
		}
	}

	protected void InitialBasketBall()
	{
		mBasketBall.Initial(mStadium.GetGoalAnimator(), null);
	}

	protected void LoadScreenTexture(int index)
	{
		// LoadAsset passes 1, so the format's {0} placeholder becomes "1".
		mScreenTexture = ResourceManager.Instance.LoadProductionMonitor( string.Format(mLoadScreenTextureFormat, index) );
	}

	protected BasketPlayerObject GetBasketPlayer(int index)
	{
		// Index 0 is rejected because that slot always holds null.
		if (index < 1) 
		{
			return null;
		}

		return mBasketPlayers [index];
	}
	#endregion

	#region private function
	private bool IsBasketPlayerCountMax()
	{
		if (mBasketPlayers == null) 
		{
			return false;
		}

		// Starts at 1 because slot 0 is intentionally left null.
		for (int i = 1; i < mBasketPlayers.Count; i++)
		{
			if (mBasketPlayers[i] == null)
			{
				return false;
			}
		}

		// The count check covers the frames between generating one player and adding the next
		// slot: with three ids, once slot 1 is filled the count is still 2, so the result stays
		// false.
		return mBasketPlayers.Count >= mCreatePlayerIds.Length;
	}

	private void LoadCameraClip()
	{
		for (int i = 0; i < mProductionSceneDatas.Count; i++) 
		{
			// Clips are numbered from 1, matching both the path format and the clip name passed to
			// the camera.
			int index = i + 1;
			AnimationClip camera0_Champ1_Clip = ResourceManager.Instance.LoadProductionChampionsWinClip (string.Format (mLoadCameraPathFormat, index));

			mProductionScene.GetProductionCamera ().AddCameraAnimation (camera0_Champ1_Clip, index.ToString ());
		}

		// Called once after every clip has been loaded.
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Creates the stadium.
	/// </summary>       
	private void CreateStadium()
	{
		if( mStadium == null )
		{
			// An existing stadium is kept rather than loaded again.
			mStadium = ResourceManager.Instance.LoadDraftStadium().GetComponent<DraftStadium>();
		}
	}

	/// <summary>
	/// Creates the basket ball.
	/// </summary>
	private void CreateBasketBall()
	{
		mBasketBall = ResourceManager.Instance.LoadBasketBall().GetComponent<BasketBallObject>();
		// The ball sits at the spawn object's origin with unit scale.
		mBasketBall.transform.parent = mProductionScene.GetObjectSpawn ().transform;
		mBasketBall.transform.localPosition = Vector3.zero;
		mBasketBall.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// プレイヤーIdでプレイヤー作成
	/// </summary>
	private IEnumerator CreatePlayerByPlayerId()
	{	
		if (mBasketPlayers == null) 
		{
			mBasketPlayers = new List<BasketPlayerObject> ();

            // 最初は空っぽで足りない場所を生成
            for (int i = 0; i < mCreatePlayerIds.Length; i++)
            {
                mBasketPlayers.Add(null);

				// Slot 0 gets a null placeholder, and each slot is added before its player is
				// generated, so the list grows one entry at a time.
				if (i != 0) 
				{
					yield return StartCoroutine (GeneratePlayerByPlayerId (i, mCreatePlayerIds [i], mOriginTeamId));
				}
            }			
		}
	}
				
	/// <summary>
	/// Generates the player by player identifier.
	/// </summary>
	/// <returns>The player by player identifier.</returns>
	/// <param name="index">Index.</param>
	/// <param name="playerId">Player identifier.</param>
	private IEnumerator GeneratePlayerByPlayerId(int index, int playerId, int orginTeamId)
	{
		if( mAssetBundleLoader == null )
		{
			mAssetBundleLoader = gameObject.AddComponent<AssetBundleLoader>();
		}

		// The uniform number is read from the player table and passed to Generate.
		int backNumber = Players.Get (playerId).uniform_number;
		// 選手をローカルダウンロードする。
		yield return StartCoroutine( CT_ModelManager.Instance.CheckModelData( playerId, orginTeamId) );
		GameObject obj = CT_ModelManager.Generate( playerId, orginTeamId, backNumber, true);
		obj.transform.parent = mProductionScene.GetObjectSpawn().transform;
		obj.transform.localPosition = Vector3.zero;

		Transform[] boneTransforms = obj.GetComponentsInChildren<Transform>();
		for( int i = 0; i < boneTransforms.Length; ++i )
		{	
			// Every transform under the model, including the root, moves to the Stadium layer.
			boneTransforms[i].gameObject.layer = LayerMask.NameToLayer("Stadium");	
		}

		// The component goes on the model's first child, not its root, and that child object is
		// what Destroy removes.
		BasketPlayerObject basketPlayer = obj.transform.GetChild(0).gameObject.AddComponent<BasketPlayerObject>();
		mBasketPlayers[index] = basketPlayer;

		yield return true;
	}
	#endregion
}
