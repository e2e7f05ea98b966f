/*
 * Sets up the training court by loading the user's original team court and flag textures from an
 * asset bundle. It then attaches itself to a parent at that parent's origin.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TrainingGym : MonoBehaviour
{
	private const string STADIUM_MODEL_PATH = "3DAssets/Stadium/training_01";
	private const string STADIUM_MODEL_NAME = "training_01.fbx";
	private const string GOAL_MODEL_PATH = "3DAssets/Stadium/common/goal";
	private const string GOAL_MODEL_NAME = "goal.fbx";

	[SerializeField]
	private GameObject m_courtObject;

	[SerializeField]
	private GameObject m_goalObject;

	[SerializeField]
	private GameObject m_flagObject;

	public IEnumerator Initial(GameObject parent)
	{
		GameObject assetLoader = new GameObject();
		AssetBundleLoader loader = assetLoader.AddComponent<AssetBundleLoader>();

		DataBase.OriginalTeamData team_data = DataBase.OriginalTeams.Get(Singleton<GameStateManager>.Instance.User.Value.original_team_id);
		// Folder and file names come from the team record, so court_id 5 gives "5.png" inside
		// "3DAssets/Court/" plus court_folder.
		string texFolderPath = "3DAssets/Court/" + team_data.court_folder;
		string texCourtName = team_data.court_id + ".png";
		string texFlagName = team_data.tr_id + ".png";

		yield return StartCoroutine(loader.Load(texFolderPath, (bundle) =>
			{
				Texture tempTex = bundle.Load(texCourtName) as Texture2D;
				m_courtObject.renderer.material.mainTexture = tempTex;

				tempTex = bundle.Load(texFlagName) as Texture2D;
				m_flagObject.renderer.material.mainTexture = tempTex;

				// Unload(false) keeps the textures just assigned while releasing the bundle, and
				// the temporary loader object is destroyed afterwards.
				bundle.Unload(false);
				Destroy(assetLoader);
				Resources.UnloadUnusedAssets();
			}));

		// Reparenting happens only after the load coroutine completes, so Initial must itself run
		// as a coroutine to reach it.
		Transform t = transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
	}
	
	public GameObject GetGoalObject()
	{
		return m_goalObject;
	}
}
