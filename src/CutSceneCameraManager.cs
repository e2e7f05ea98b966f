/*
 * Loads camera animation clips from asset bundles or local asset paths onto the Animation
 * component of a serialized camera object, then plays them and moves or turns the camera. Regular
 * and event loads register a single clip whose key is kept in mCameraAnimationName, removing the
 * previous key's clip first, and StartCameraAnimation plays that key. Controll cut scene loads
 * instead register one clip per cut scene type, keyed by the type id as text, and
 * StartControllSceneCameraAnimation plays by that type id. Initial must run before the world
 * rotation methods, since it caches this object's transform.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CutSceneCameraManager : MonoBehaviour 
{
	[SerializeField]
	private CutSceneCameraObject mCameraObj;

	private Transform mThisTransform;

	/// <summary>
	/// Key of the clip that StartCameraAnimation plays; each regular, event or local load removes
	/// the clip under this key before adding its own.
	/// </summary>
	private string mCameraAnimationName;

	private readonly string CAMERA_ASSET_PATH_FORMAT = "3DAssets/CameraAnimation/Pattern{0}/{1}";
	private readonly string CAMERA_FILENAME_FORMAT   = "camera_{0}_{1}_{2}.anim";

    private readonly string CAMERA_FILENAME_FORMAT_CONTROLL = "camera_{0}.anim";

	private readonly string EVENT_CAMERA_ASSET_PATH_FORMAT = "3DAssets/CameraAnimation/EventCamera/Event{0}";
	private readonly string EVENT_CAMERA_FILENAME_FORMAT   = "camera1.anim";

    /// <summary>
    /// Maps a controll cut scene type id to the clip key it was added under, which is that same id
    /// as text, e.g. type 2 maps to "2".
    /// </summary>
    private Dictionary<int, string> mControllSceneCameraName = new Dictionary<int, string>();


	/// <summary>
	/// Passes the three callbacks straight to the camera object and caches this transform for
	/// RotationWorldCamera and SetWorldRotation.
	/// </summary>
	public void Initial( System.Action finishCallback ,System.Action skillStartCallback , System.Action finishSkillCallback )
	{
		mCameraObj.Initial( finishCallback, skillStartCallback , finishSkillCallback );
		mThisTransform = transform;
	}


	public void StartCameraAnimation()
	{
		// This method does not add an Animation component; the load methods add one when it is
		// missing, so it expects one of them to have run first. With no clips attached, nothing
		// plays.
		Animation anim = mCameraObj.gameObject.GetComponent<Animation>();
		if( anim.GetClipCount() != 0 )
		{
			anim.Play( mCameraAnimationName );
		}
	}
	public void StartControllSceneCameraAnimation( int index )
	{
		// An index never loaded by LoadCameraAnimationForControllCutScene is not in the
		// dictionary, so the lookup throws KeyNotFoundException.
		Animation anim = mCameraObj.gameObject.GetComponent<Animation>();
        anim.Play(mControllSceneCameraName[index]);
	}


	public void SetPositionCamera( Vector3 pos )
	{
		mCameraObj.transform.localPosition = pos;
	}

	public void SetRotationCamera( Quaternion rot )
	{
		mCameraObj.transform.localRotation = rot;
	}

	/// <summary>
	/// Turns this object's transform about its own up axis by speed degrees per call; the value is
	/// not scaled by frame time here, so callers pass a per-frame amount.
	/// </summary>
	public void RotationWorldCamera( float speed )
	{
		mThisTransform.Rotate( Vector3.up , speed );
	}

	public void SetWorldRotation( Quaternion rot )
	{
		mThisTransform.localRotation = rot;
	}

	/// <summary>
	/// Coroutine that replaces the regular clip: it drops the old key's clip, waits for the
	/// loader's Load coroutine to finish, and inside the loader's callback adds the clip found in
	/// the pattern bundle. For example ids 3, 2, 1 give path "3DAssets/CameraAnimation/Pattern3/2"
	/// and clip key "camera_3_2_1.anim". A new AssetBundleLoader component is added to this object
	/// on every call.
	/// </summary>
	public IEnumerator LoadCameraAnimation( int patternId, int patternSubId, int patternIdType )
	{
		//AssetBundleLoaderインスタンス追加
		AssetBundleLoader BundleLoader = gameObject.AddComponent<AssetBundleLoader>();
		
		Animation anim = mCameraObj.gameObject.GetComponent<Animation>();
		if( anim == null )
		{
			anim = mCameraObj.gameObject.AddComponent<Animation>();
		}
		
		if( ! string.IsNullOrEmpty(mCameraAnimationName) )
		{
			anim.RemoveClip( mCameraAnimationName );
		}
		
		string path = string.Format(CAMERA_ASSET_PATH_FORMAT , patternId , patternSubId );
		yield return StartCoroutine( BundleLoader.Load(
			path,                                                  
			(AssetBundle bundle) =>
			{
				// Any exception in the callback is logged and swallowed, so the coroutine still
				// reaches the final log line; if the clip is missing, a warning is logged and the
				// bundle is still unloaded.
				try{
					// The key is set inside the callback, so it only changes once the loader calls
					// back with a bundle.
					mCameraAnimationName = string.Format( CAMERA_FILENAME_FORMAT , patternId , patternSubId , patternIdType );
					AnimationClip clip = bundle.Load( mCameraAnimationName ) as AnimationClip;
					if( clip != null )
					{
						anim.AddClip( clip , mCameraAnimationName );
						Resources.UnloadUnusedAssets();
					}
					else
					{
						Debug.LogWarning("clip is Null!!!");
					}
					bundle.Unload(true);

				}catch( Exception e )
				{
					Debug.LogWarning(e);
					
				}
			}));
		
		Debug.LogWarning( "#####" + path);
		
	}

    /// <summary>
    /// Coroutine loading one clip per controll cut scene type. The intro type reads
    /// "camera_{patternId}.anim" from the pattern folder; any other type reads
    /// "camera_{patternSubId}.anim" from a subfolder named by ControllCutSceneTypeName, e.g.
    /// pattern 5 with sub id 2 reads "camera_2.anim" from ".../Pattern5/{type name}". Earlier clips
    /// are not removed and mCameraAnimationName is untouched, so the regular clip stays playable.
    /// </summary>
    public IEnumerator LoadCameraAnimationForControllCutScene( int patternId, int patternSubId, int patternTypeId )
    {
        //AssetBundleLoaderインスタンス追加
        AssetBundleLoader BundleLoader = gameObject.AddComponent<AssetBundleLoader>();
        
        Animation anim = mCameraObj.gameObject.GetComponent<Animation>();
        if( anim == null )
        {
            anim = mCameraObj.gameObject.AddComponent<Animation>();
        }

		int cameraId = patternId;
        
        string path = string.Format("3DAssets/CameraAnimation/ControllPattern/Pattern{0}" , patternId );
        if( patternTypeId != CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO )
        {
            path = string.Format("3DAssets/CameraAnimation/ControllPattern/Pattern{0}/{1}" , patternId , CutSceneDefine.ControllCutSceneTypeName[patternTypeId] );
			cameraId = patternSubId;
        }
        yield return StartCoroutine( BundleLoader.Load(
            path,                                                  
            (AssetBundle bundle) =>
        {
            try{
                string controllClipName = string.Format( CAMERA_FILENAME_FORMAT_CONTROLL , cameraId);
                AnimationClip clip = bundle.Load( controllClipName ) as AnimationClip;
                if( clip != null )
                {
					// The clip is registered under the type id as text, and the dictionary entry
					// is overwritten or added so StartControllSceneCameraAnimation(patternTypeId)
					// finds it.
					controllClipName = patternTypeId.ToString();
					if( mControllSceneCameraName.ContainsKey( patternTypeId ) )
					{
						mControllSceneCameraName[ patternTypeId ] = controllClipName;
					}
					else
					{
						mControllSceneCameraName.Add( patternTypeId , controllClipName );
					}

					anim.AddClip( clip , controllClipName );
                    Resources.UnloadUnusedAssets();
                }
                else
                {
                    Debug.LogWarning("clip is Null!!!");
                }
                bundle.Unload(true);
            }catch( Exception e )
            {
                Debug.LogWarning(e);
                
            }
        }));
        
        Debug.LogWarning( "#####" + path);
        
    }


	/// <summary>
	/// Synchronous variant reading the clip straight from the project's Assets/AssetBundles folder,
	/// using the same layout as the bundle paths. For controll cut scenes the path is built from
	/// the controll id, type and sub id instead of Id, SubId and IdType.
	/// </summary>
	public void LoadCameraAnimationForLocalPath( CutScenePatternDataMono patternData )
	{
		string clipPath = string.Format( "Assets/AssetBundles/3DAssets/CameraAnimation/Pattern{0}/{1}/camera_{0}_{1}_{2}.anim" , patternData.Id , patternData.SubId ,patternData.IdType );

        if (patternData.IsControllCutScene)
        {
            if (patternData.ControllCutSceneType == CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO)
            {
                clipPath = string.Format("Assets/AssetBundles/3DAssets/CameraAnimation/ControllPattern/Pattern{0}/camera_{0}.anim", patternData.ControllCutSceneId);
            }
            else
            {
                clipPath = string.Format("Assets/AssetBundles/3DAssets/CameraAnimation/ControllPattern/Pattern{0}/{1}/camera_{2}.anim",
                     patternData.ControllCutSceneId, CutSceneDefine.ControllCutSceneTypeName[patternData.ControllCutSceneType],
                     patternData.ControllCutSceneSubId);
            }
        }


		Animation anim = mCameraObj.gameObject.GetComponent<Animation>();
		if( anim == null )
		{
			anim = mCameraObj.gameObject.AddComponent<Animation>();
		}
		
		if( ! string.IsNullOrEmpty(mCameraAnimationName) )
		{
			anim.RemoveClip( mCameraAnimationName );
		}

		AnimationClip newClip = Resources.LoadAssetAtPath(clipPath , typeof(AnimationClip)) as AnimationClip;

		// The clip is keyed by the Id, SubId and IdType name even when the path came from the
		// controll fields, so it is played through StartCameraAnimation rather than through the
		// controll dictionary.
		mCameraAnimationName = string.Format( CAMERA_FILENAME_FORMAT , patternData.Id , patternData.SubId , patternData.IdType );
		
		Debug.LogWarning( "#####" + clipPath);
		if( newClip != null )
		{
			anim.AddClip( newClip , mCameraAnimationName );
			Resources.UnloadUnusedAssets();
			
		}
		else
		{
			Debug.LogWarning("clip is Null!!!");
			Debug.LogWarning("clip path : " + clipPath );
		}

	}

	/// <summary>
	/// Same flow as LoadCameraAnimation, but the bundle is
	/// "3DAssets/CameraAnimation/EventCamera/Event{eventId}" and the clip key is "camera1.anim"
	/// whatever the event id.
	/// </summary>
	public IEnumerator LoadEventCameraAnimation( int eventId )
	{
		//AssetBundleLoaderインスタンス追加
		AssetBundleLoader BundleLoader = gameObject.AddComponent<AssetBundleLoader>();
		
		Animation anim = mCameraObj.gameObject.GetComponent<Animation>();
		if( anim == null )
		{
			anim = mCameraObj.gameObject.AddComponent<Animation>();
		}
		
		if( ! string.IsNullOrEmpty(mCameraAnimationName) )
		{
			anim.RemoveClip( mCameraAnimationName );
		}
		
		string path = string.Format(EVENT_CAMERA_ASSET_PATH_FORMAT , eventId );
		yield return StartCoroutine( BundleLoader.Load(
			path,                                                  
			(AssetBundle bundle) =>
			{
				try{
					mCameraAnimationName = EVENT_CAMERA_FILENAME_FORMAT;
					AnimationClip clip = bundle.Load( mCameraAnimationName ) as AnimationClip;
					if( clip != null )
					{
						anim.AddClip( clip , mCameraAnimationName );
						Resources.UnloadUnusedAssets();
					}
					else
					{
						Debug.LogWarning("clip is Null!!!");
					}
					bundle.Unload(true);
					
				}catch( Exception e )
				{
					Debug.LogWarning(e);
					
				}
			}));
		
		Debug.LogWarning( "#####" + path);
		
	}



	public bool IsStartControllScene()
	{
		return mCameraObj.IsStartControllScene();
	}

}
