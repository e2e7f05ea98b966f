/*
 * Loads cut scene pattern data from asset bundles or from local files and keeps it for later
 * lookup. Every path follows the same chain: raw bytes, a BinaryFormatter read that must yield a
 * string, then JsonUtil turns that string into a CutScenePatternData. Regular, event and local
 * controll loads share the single mPatternData slot read by GetLoadedPatternData, while bundle
 * controll loads fill a dictionary keyed by cut scene type read by GetLoadedControllPatternData.
 * Callers must wait for a coroutine to finish before reading its result.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Collections.Generic;

public class CutScenePatternDataFactory : MonoBehaviour
{
	/// <summary>
	/// Shared by three loaders; whichever load finishes last decides what GetLoadedPatternData
	/// returns.
	/// </summary>
	private CutScenePatternData mPatternData;

	private readonly string PATTERN_DATA_ASSET_NAME         = "PatternData/Pattern{0}/{1}";
	private readonly string PATTERN_DATA_FILE_NAME          = "Pattern_{0}_{1}_{2}.bytes";
	private readonly string EVENT_DATA_ASSET_NAME           = "PatternData/Event{0}";
	private readonly string EVENT_DATA_FILE_NAME            = "Event1.bytes";
    private readonly string CONTROLL_PATTERN_DATA_ASSET_NAME = "PatternData/ControllPattern/Pattern{0}";

    private Dictionary<int, CutScenePatternData> mControllPatternData = new Dictionary<int, CutScenePatternData>();

	/// <summary>
	/// Throws for every type the stream asks to bind, so only a payload that needs no type lookup,
	/// such as a bare string, can be read; anything else raises SerializationException.
	/// </summary>
	private sealed class StringOnlyBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			throw new SerializationException("Unexpected type in pattern data: " + typeName);
		}
	}

	/// <summary>
	/// For example ids 3, 2, 1 read "Pattern_3_2_1.bytes" from bundle "PatternData/Pattern3/2". The
	/// slot is cleared first, so it stays null if the bundle or file is missing; a missing bundle
	/// is logged, a missing file inside it is not.
	/// </summary>
	public IEnumerator LoadPatternDataAsset(int patternId, int patternSubId, int patternIdType)
	{
		mPatternData = null;

		AssetBundleLoader loader = gameObject.AddComponent<AssetBundleLoader>();
		yield return StartCoroutine(
			loader.Load(
				string.Format(PATTERN_DATA_ASSET_NAME, patternId, patternSubId), 
				(AssetBundle bundle) => 
		{
			string fileName = string.Format(PATTERN_DATA_FILE_NAME, patternId, patternSubId, patternIdType);
			if( bundle != null )
			{
				TextAsset bytesText = bundle.Load(fileName) as TextAsset;
				if( bytesText != null )
				{
					using( Stream stream = new MemoryStream(bytesText.bytes) )
					{
						BinaryFormatter formatter = new BinaryFormatter { Binder = new StringOnlyBinder() };
						
						string data = formatter.Deserialize(stream) as string;
						stream.Close();
						
						mPatternData = JsonUtil.GetDeserialize<CutScenePatternData>(data);
					}
					bundle.Unload(true);
					Resources.UnloadUnusedAssets();				
				}						
			}
			else
			{
				Debug.LogWarning("######" +fileName);
			}
		}
			)
		);		
	}

    /// <summary>
    /// The intro type reads "Pattern_{patternId}.bytes" from
    /// "PatternData/ControllPattern/Pattern{patternId}"; other types read "{type
    /// name}_{patternSubId}.bytes" from a subfolder named by ControllCutSceneTypeName, e.g. sub id
    /// 2 gives "{type name}_2.bytes". The result replaces any earlier entry for the same type id,
    /// and a failed load leaves the earlier entry in place.
    /// </summary>
    public IEnumerator LoadPatternDataAssetForControllCutScene(int patternId, int patternSubId, int patternTypeId)
    {
        string assetPath = string.Format("PatternData/ControllPattern/Pattern{0}", patternId);
        if (patternTypeId != CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO)
        {
            assetPath = string.Format("PatternData/ControllPattern/Pattern{0}/{1}", patternId, CutSceneDefine.ControllCutSceneTypeName[patternTypeId]);
        }

        string path = string.Format("Pattern_{0}.bytes", patternId);
        if (patternTypeId != CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO)
        {
            path = string.Format("{0}_{1}.bytes", CutSceneDefine.ControllCutSceneTypeName[patternTypeId], patternSubId);
        }

        AssetBundleLoader loader = gameObject.AddComponent<AssetBundleLoader>();
        yield return StartCoroutine( 
            loader.Load(
            assetPath,
                (AssetBundle bundle) =>
            {
                if (bundle != null)
                {
                    var textData = bundle.Load(path) as TextAsset;

                    if (textData != null)
                    {
                        using (Stream stream = new MemoryStream(textData.bytes))
                        {
                            BinaryFormatter formatter = new BinaryFormatter { Binder = new StringOnlyBinder() };

                            string data = formatter.Deserialize(stream) as string;
                            stream.Close();

                            if (mControllPatternData.ContainsKey(patternTypeId))
                            {
                                mControllPatternData[patternTypeId] = JsonUtil.GetDeserialize<CutScenePatternData>(data);
                            }
                            else
                            {
                                mControllPatternData.Add(patternTypeId, JsonUtil.GetDeserialize<CutScenePatternData>(data));
                            }
                        }
                        bundle.Unload(true);
                        Resources.UnloadUnusedAssets();
                    }
                }
            }));
    }

    /// <summary>
    /// Reads from the project folder with the same layout as the bundle paths, but stores into
    /// mPatternData, not the controll dictionary, so callers read it through GetLoadedPatternData.
    /// File.Open throws if the file is missing, and a relative path resolves against the current
    /// working directory; the slot is then left null.
    /// </summary>
    public void LoadPatternDataAssetForControllCutSceneLocal(int patternId, int patternSubId, int patternTypeId)
    {
        mPatternData = null;
        string basePath = string.Empty;

        if (patternTypeId == CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO)
        {
            basePath = string.Format( "Assets/AssetBundles/PatternData/ControllPattern/Pattern{0}/Pattern_{0}.bytes" , patternId );
        }
        else
        {
            basePath = string.Format("Assets/AssetBundles/PatternData/ControllPattern/Pattern{0}/{1}/{1}_{2}.bytes", patternId, CutSceneDefine.ControllCutSceneTypeName[patternTypeId], patternSubId);
        }


        using (Stream stream = File.Open(basePath, FileMode.Open))
        {
            BinaryFormatter formatter = new BinaryFormatter { Binder = new StringOnlyBinder() };

            string data = formatter.Deserialize(stream) as string;
            stream.Close();

            mPatternData = JsonUtil.GetDeserialize<CutScenePatternData>(data);
        }
    }


	/// <summary>
	/// Same flow as LoadPatternDataAsset, but the bundle is "PatternData/Event{eventId}" and the
	/// file is "Event1.bytes" for every event id.
	/// </summary>
	public IEnumerator LoadEventDataAsset(int eventId)
	{
		mPatternData = null;
		
		AssetBundleLoader loader = gameObject.AddComponent<AssetBundleLoader>();
		yield return StartCoroutine(
			loader.Load(
			string.Format(EVENT_DATA_ASSET_NAME, eventId), 
			(AssetBundle bundle) => 
			{
				string fileName = EVENT_DATA_FILE_NAME;
				if( bundle != null )
				{
					TextAsset bytesText = bundle.Load(fileName) as TextAsset;
					if( bytesText != null )
					{
						using( Stream stream = new MemoryStream(bytesText.bytes) )
						{
							BinaryFormatter formatter = new BinaryFormatter { Binder = new StringOnlyBinder() };
							
							string data = formatter.Deserialize(stream) as string;
							stream.Close();
							
							mPatternData = JsonUtil.GetDeserialize<CutScenePatternData>(data);
						}
						bundle.Unload(true);
						Resources.UnloadUnusedAssets();				
					}						
				}
				else
				{
					Debug.LogWarning("######" +fileName);
				}
			}
			)
			);		
	}

	public CutScenePatternData GetLoadedPatternData()
	{
		return mPatternData;
	}

    /// <summary>
    /// Returns null for a type id that no bundle controll load has stored.
    /// </summary>
    public CutScenePatternData GetLoadedControllPatternData( int index )
    {
        if (mControllPatternData.ContainsKey(index))
        {
            return mControllPatternData[index];
        }

        return null;
    }

}
