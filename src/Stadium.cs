/*
 * Places a stadium model under a given parent, swaps its court, team-logo and scrolling-ad
 * textures from asset bundles, and exposes setters for the scoreboard, shot clocks, buzzer light
 * and goal. Initial must run before anything else: it creates the shared bundle loader and stores
 * the two team ids that the loading coroutines read. The court, both logos and the ads load in
 * four coroutines that all start in the same frame. Each load callback assigns its texture and
 * then calls bundle.Unload(false), which frees the bundle but keeps the loaded texture.
 */
using UnityEngine;

public class Stadium : MonoBehaviour
{
    #region			private	Field

    [SerializeField]
    private GameObject		mCourtObject;		// テクスチャロード用オブジェクト
    [SerializeField]
    private GameObject		mOwnTeam;			// テクスチャロード用オブジェクト
    [SerializeField]
    private GameObject		mOpponentTeam;		// テクスチャロード用オブジェクト
    [SerializeField]
    private GameObject[]	mOwnTeamShotClock;	// テクスチャロード用オブジェクト
    [SerializeField]
    private GameObject[]	mOpponentTeamShotClock;	// テクスチャロード用オブジェクト
    [SerializeField]
    private GameObject		mObjectGoal;		// ゴール移動用オブジェクト

    [SerializeField]
    private GameObject		mBuzzerLight;		// バザー

    [SerializeField]
    private CAttackTimeAccess	mAttackTimerAccess;		// アタックタイマー表示クラス

    [SerializeField]
    private CGroupNumberAccess	mGroupNumberAccess;		// スコア表示クラス

    [SerializeField]
    private GameObject		mScrollTopObject;		// 広告：上
    
    [SerializeField]
    private GameObject		mScrollGroundObject;	// 広告：地面
    
    [SerializeField]
    private GameObject		mScrollStandObject;		// 広告：立て看板

    private AssetBundleLoader	mBundleLoader;
    private int					mOwnOriginTeamId;
    private int					mOpponentOriginTeamId;
    #endregion

    #region			public	Method

    public void Initial(GameObject parent, int ownOriginTeamId, int opponentOriginTeamId, bool useOpponentCourt = false, int scrollId = 1)
    {
        // A new loader component is added on every call. The court and both logo coroutines share
        // it; the ad load creates its own.
        mBundleLoader               = gameObject.AddComponent<AssetBundleLoader>();
        
        //ParentIdの設定
        transform.parent            = parent.transform;
        // The local position and rotation are reset so the stadium sits exactly at the parent's
        // origin, whatever its old pose was.
        transform.localPosition     = Vector3.zero;
        transform.localRotation     = Quaternion.identity;

        // The ids must be stored before the coroutines start, because each coroutine reads them in
        // its first step, before its first yield.
        mOwnOriginTeamId            = ownOriginTeamId;
        mOpponentOriginTeamId       = opponentOriginTeamId;
        //コートのChengeTexture
        if(PvScene.IsPvScene == true && PvScene.IsUsePvCourt == true)
        {
            // PVの場合はローカルに保管しているコートのテクスチャを使う
            Texture  curTex = ResourceManager.Instance.LoadCourtForPv();
            // If the local court texture is missing, the court keeps the texture it already has.
            // The logos and ads still load below.
            if(curTex != null)
            {
                mCourtObject.renderer.material.mainTexture = curTex;
                // This frees assets that nothing references any more, such as the court texture
                // that was just replaced.
                Resources.UnloadUnusedAssets();
            }
        }
        else
        {
            StartCoroutine(ChangeCourt(useOpponentCourt));        
        }
        StartCoroutine(ChangeOwnTeamLogo(useOpponentCourt));
        StartCoroutine(ChangeOpponentTeamLogo(useOpponentCourt));
        // The ad texture id comes from a plain int, which defaults to 1 and is cast to the enum.
        StartCoroutine(LoadScrollTexture((Scroll.TEXTURE_ID)scrollId));
    }   //  Initial()

    public GameObject GetGoalObject()
    {
        return mObjectGoal;
    }   //  GetGoalObject()

    public void SetReverseGoalObject()
    {
        // The rotation is set absolutely, not added, so repeated calls leave the goal at 180
        // degrees about Y.
        mObjectGoal.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
    }   //  SetReverseGoalObject()

    public void SetActiveBuzzerRight(bool active)
    {
        mBuzzerLight.SetActive(active);
    }   //  SetActiveBuzzerRight()

    public bool IsOnBuzzerLight()
    {
        return mBuzzerLight.activeSelf;
    }   //  IsOnBuzzerLight()

    public void UpdateScore(int ownScore, int opponentScore)
    {
        // AGROUP takes the own score and BGROUP the opponent's. The time argument is unused for
        // scores and passed as 0.
        mGroupNumberAccess.changeScoreTime(ESCORETIME_TYPE.AGROUP, ownScore, 0.0f);
        mGroupNumberAccess.changeScoreTime(ESCORETIME_TYPE.BGROUP, opponentScore, 0.0f);
    }   //  UpdateScore()

    public void SetShotClock(float seconds)
    {
        // Both team-side shot clocks always show the same value.
        mAttackTimerAccess.changeScoreTime(ESCORETIME_TYPE.AGROUP, seconds);
        mAttackTimerAccess.changeScoreTime(ESCORETIME_TYPE.BGROUP, seconds);
    }   //  SetShotClock()

    public void SetLeftGameTime(float seconds)
    {
        // The TIMER slot takes only the seconds, so the score argument is 0.
        mGroupNumberAccess.changeScoreTime(ESCORETIME_TYPE.TIMER, 0, seconds);
    }   //  SetLeftGameTime()

    public void ChangeAdvertisementScrollSpeed(float speed)
    {
        // Each of the three ad objects must carry a CMateriaAnimation component, or GetComponent
        // returns null here.
        mScrollTopObject.GetComponent<CMateriaAnimation>().ChangeXSpeed(speed);
        mScrollGroundObject.GetComponent<CMateriaAnimation>().ChangeXSpeed(speed);
        mScrollStandObject.GetComponent<CMateriaAnimation>().ChangeXSpeed(speed);
    }

    public void SetActiveShotClock(bool active)
    {
        // This toggles every element of both arrays. An empty array does nothing.
        for (int i = 0; i < mOwnTeamShotClock.Length; i++)
        {
            mOwnTeamShotClock[i].SetActive(active);
        }
        for (int i = 0; i < mOpponentTeamShotClock.Length; i++)
        {
            mOpponentTeamShotClock[i].SetActive(active);
        }
    }   //  SetActiveShotClock()

	public void ChangeScrollTexture(Texture tex)
	{
		mScrollTopObject.renderer.material.mainTexture = tex;
		mScrollGroundObject.renderer.material.mainTexture = tex;
		mScrollStandObject.renderer.material.mainTexture = tex;
        
        // The offsets are reset so the new texture starts at its origin instead of where the
        // previous scroll stopped.
        mScrollTopObject.renderer.material.mainTextureOffset = Vector2.zero;
        mScrollGroundObject.renderer.material.mainTextureOffset = Vector2.zero;
        mScrollStandObject.renderer.material.mainTextureOffset = Vector2.zero;
	}


    #endregion
    
    #region			IEnumerator		

    private System.Collections.IEnumerator ChangeCourt(bool _useOpponentCourt = false)
    {
        // With useOpponentCourt set, the opponent team's court is loaded instead of the own
        // team's.
        int teamId = _useOpponentCourt ? mOpponentOriginTeamId : mOwnOriginTeamId;
        // An unknown team id skips the load entirely and leaves the current court texture in
        // place.
        if(DataBase.OriginalTeams.Get(teamId)!=null)
        {
            string path = "3DAssets/Court/" + DataBase.OriginalTeams.Get(teamId).court_folder;
            yield return StartCoroutine(mBundleLoader.Load(path, (AssetBundle bundle)=>{
                try{
                    // The texture name is the team's court_id plus ".png", looked up inside the
                    // bundle at "3DAssets/Court/" plus court_folder.
                    Texture newTexture = bundle.Load(DataBase.OriginalTeams.Get(teamId).court_id + ".png") as Texture2D;
                    if(newTexture!=null){
                        Material shardMaterial = mCourtObject.renderer.material;
                        if(shardMaterial!=null){
                            shardMaterial.mainTexture = newTexture;
                        }else{
                            Debug.LogError("shardMaterial is Null!!!");
                        }
                        shardMaterial = null;
                        Resources.UnloadUnusedAssets();
                    }else{
                        Debug.LogWarning("Texture is Null!!!");
                    }
                    // The bundle is unloaded whether or not the texture was found. Any exception
                    // in the callback is only logged as a warning.
                    bundle.Unload(false);
                }catch(System.Exception ex){
                    Debug.LogWarning(ex);
                }
            }));
        }
    }   //  ChangeCourt()

    /// <summary>
    /// The own team's logo normally goes on mOwnTeam. With useOpponentCourt it goes on
    /// mOpponentTeam, mirroring ChangeOpponentTeamLogo, so the two logos swap sides along with the
    /// court.
    /// </summary>
    private System.Collections.IEnumerator ChangeOwnTeamLogo(bool useOpponentCourt = false)
    {
        if(DataBase.OriginalTeams.Get(mOwnOriginTeamId)!=null)
        {
            // The logo comes from the same court-folder bundle as that team's court, with logo_id
            // as the file name.
            string path = "3DAssets/Court/" + DataBase.OriginalTeams.Get(mOwnOriginTeamId).court_folder;
            yield return StartCoroutine(mBundleLoader.Load(path, (AssetBundle bundle)=>{
                try{
                    Texture newTexture = bundle.Load(DataBase.OriginalTeams.Get(mOwnOriginTeamId).logo_id + ".png") as Texture2D;
                    if(newTexture!=null){
                        Material shardMaterial = null;
                        if(!useOpponentCourt)
                        {
                            shardMaterial = mOwnTeam.renderer.material;
                        }else
                        {
                            shardMaterial = mOpponentTeam.renderer.material;
                        }

                        if(shardMaterial!=null){
                            shardMaterial.mainTexture = newTexture;
                        }else{
                            Debug.LogError("shardMaterial is Null!!!");
                        }
                        shardMaterial = null;
                        Resources.UnloadUnusedAssets();
                    }else{
                        Debug.LogWarning("Texture is Null!!!");
                    }
                    bundle.Unload(false);
                }catch(System.Exception ex){
                    Debug.LogWarning(ex);
                }
            }));
        }
    }   //  ChangeOwnTeamLogo()

    /// <summary>
    /// This mirrors ChangeOwnTeamLogo: the opponent's logo goes on mOpponentTeam, or on mOwnTeam
    /// when the opponent's court is used.
    /// </summary>
    private System.Collections.IEnumerator ChangeOpponentTeamLogo(bool useOpponentCourt = false)
    {
        if(DataBase.OriginalTeams.Get(mOpponentOriginTeamId)!=null)
        {
            string path = "3DAssets/Court/" + DataBase.OriginalTeams.Get(mOpponentOriginTeamId).court_folder;
            yield return StartCoroutine(mBundleLoader.Load(path, (AssetBundle bundle)=>{
                try{
                    Texture newTexture = bundle.Load(DataBase.OriginalTeams.Get(mOpponentOriginTeamId).logo_id + ".png") as Texture2D;
                    if(newTexture!=null){
                        Material shardMaterial = null;
                        if(!useOpponentCourt)
                        {
                            shardMaterial = mOpponentTeam.renderer.material;
                        }else
                        {
                            shardMaterial = mOwnTeam.renderer.material;
                        }
                        
                        if(shardMaterial!=null){
                            shardMaterial.mainTexture = newTexture;
                        }else{
                            Debug.LogError("shardMaterial is Null!!!");
                        }
                        shardMaterial = null;
                        Resources.UnloadUnusedAssets();
                    }else{
                        Debug.LogWarning("Texture is Null!!!");
                    }
                    bundle.Unload(false);
                }catch(System.Exception ex){
                    Debug.LogWarning(ex);
                }
            }));
        }
    }   //  ChangeOpponentTeamLogo()

    private System.Collections.IEnumerator LoadScrollTexture(Scroll.TEXTURE_ID textureId)
    {
        // A temporary GameObject holds a separate loader, so this load does not share
        // mBundleLoader with the team coroutines.
        GameObject		assetLoader = new GameObject();
        AssetBundleLoader	loader = assetLoader.AddComponent<AssetBundleLoader>();
        string path = "2DAssets/Stadium/Scroll";
        yield return StartCoroutine(loader.Load(path, (AssetBundle bundle)=>{
            try{

                // The id is zero-padded to two digits: id 1 gives "bg_scroll_01.png" and id 12
                // gives "bg_scroll_12.png".
                Texture newTexture = bundle.Load(string.Format("bg_scroll_{0:D2}.png", (int)textureId)) as Texture2D;
                // The same texture goes on all three ad surfaces, and their offsets are reset.
                ChangeScrollTexture(newTexture);
                Resources.UnloadUnusedAssets();                
                bundle.Unload(false);

            }catch(System.Exception ex){
                Debug.LogWarning(ex);
            }
        }));
        // The temporary loader object is destroyed only after the yield, once the load and its
        // callback have finished.
        GameObject.DestroyImmediate(assetLoader);
        Resources.UnloadUnusedAssets();
    }   //  LoadScrollTexture()

    #endregion
}
