using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds player models from the model bundles: the team's body (with its SkinnedMeshRenderer
/// materials mt_uniform, mt_number_B and mt_number_F), the player's head, the team's home or road
/// uniform texture and the shadow. CheckModelData downloads what is missing; Generate then builds
/// the model at once from the files on disk. The returned object holds the body as its first
/// child, where the callers put BasketPlayerObject.
/// </summary>
public class CT_ModelManager : MonoBehaviour
{
	private const string HEAD_PATH		= "3DAssets/Head/";
	private const string BODY_PATH		= "3DAssets/Body";
	private const string UNIFORM_PATH	= "3DAssets/UniformTexture/";
	private const string SHADOW_PATH	= "3DAssets/Shadow";

	private const string SHADOW_NAME			= "shadow";
	private const string HEAD_LOCATION_NAME		= "head";
	private const string LEFT_BALL_LOCATION_NAME	= "L_ball_locator";
	private const string RIGHT_BALL_LOCATION_NAME	= "R_ball_locator";

	private const string MATERIAL_UNIFORM		= "mt_uniform";
	private const string MATERIAL_NUMBER_BACK	= "mt_number_B";
	private const string MATERIAL_NUMBER_FRONT	= "mt_number_F";

	/// <summary>
	/// 背番号テクスチャの分割数(10x10で00〜99)
	/// </summary>
	private const int NUMBER_SHEET_DIVISION = 10;

	public static CT_ModelManager Instance { get { return GetInstance(); } }
	private static CT_ModelManager instance;

	private AssetBundleLoader mLoader;

	public static CT_ModelManager GetInstance()
	{
		if (instance == null) {
			GameObject obj = new GameObject("CT_ModelManager");
			DontDestroyOnLoad(obj);
			instance = obj.AddComponent<CT_ModelManager>();
		}
		return instance;
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// Downloads the head, body, uniform (home and road) and shadow bundles of this player and team
	/// that are not on disk yet.
	/// </summary>
	public IEnumerator CheckModelData(int playerId, int originTeamId)
	{
		List<string> paths = new List<string>();
		paths.Add(HEAD_PATH + GetHeadName(playerId));
		paths.Add(BODY_PATH);
		paths.Add(UNIFORM_PATH + GetUniFileName(originTeamId, true));
		paths.Add(UNIFORM_PATH + GetUniFileName(originTeamId, false));
		paths.Add(SHADOW_PATH);

		AssetBundleLoader loader = GetLoader();
		for (int i = 0; i < paths.Count; i++) {
			if (!loader.CheckFile(paths[i])) {
				yield return StartCoroutine(loader.Load(paths[i], (AssetBundle bundle) => {
					if (bundle != null) {
						bundle.Unload(false);
					}
				}));
			}
		}
	}

	/// <summary>
	/// Builds the model of playerId in the home or road uniform of originTeamId with uniformNumber
	/// on its back and front. The bundles must be on disk (CheckModelData).
	/// </summary>
	public static GameObject Generate(int playerId, int originTeamId, int uniformNumber, bool isHome)
	{
		AssetBundleLoader loader = GetInstance().GetLoader();
		GameObject model = new GameObject(string.Format("player_{0}", playerId));

		// 身体
		string bodyName = GetBodyName(originTeamId);
		GameObject body = InstantiateFromBundle(loader, BODY_PATH, bodyName);
		if (body == null) {
			body = new GameObject(bodyName);
		}
		SetParent(body, model);

		// 頭
		GameObject head = InstantiateFromBundle(loader, HEAD_PATH + GetHeadName(playerId), GetHeadName(playerId));
		if (head != null) {
			Transform headLocation = FindChild(body.transform, HEAD_LOCATION_NAME);
			SetParent(head, (headLocation != null) ? headLocation.gameObject : body);
		}

		// 影
		GameObject shadow = InstantiateFromBundle(loader, SHADOW_PATH, SHADOW_NAME);
		if (shadow != null) {
			shadow.name = SHADOW_NAME;
			SetParent(shadow, body);
		}

		// ユニフォームと背番号
		Texture uniform = null;
		loader.LocalLoad(UNIFORM_PATH + GetUniFileName(originTeamId, isHome), (AssetBundle bundle) => {
			if (bundle != null) {
				uniform = bundle.Load(GetUniTextureFileName(originTeamId, isHome)) as Texture;
				bundle.Unload(false);
			}
		});
		SetupUniform(body, uniform, uniformNumber);

		return model;
	}

	/// <summary>
	/// Puts a ball in the right or left hand of a generated model, turned by the given euler angles.
	/// </summary>
	public static void AttachBallOnHand(GameObject player, bool isRightHand, float angleX, float angleY, float angleZ)
	{
		GameObject ball = ResourceManager.Instance.LoadBasketBall();
		Transform hand = FindChild(player.transform, isRightHand ? RIGHT_BALL_LOCATION_NAME : LEFT_BALL_LOCATION_NAME);

		ball.transform.parent = (hand != null) ? hand : player.transform;
		ball.transform.localPosition = Vector3.zero;
		ball.transform.localScale = Vector3.one;
		ball.transform.localRotation = Quaternion.Euler(angleX, angleY, angleZ);
	}

	/// <summary>
	/// 頭のアセットバンドル名(選手マスターのhead_id)
	/// </summary>
	public static string GetHeadName(int playerId)
	{
		DataBase.PlayerData player = DataBase.Players.Get(playerId);
		return (player != null) ? player.head_id : string.Empty;
	}

	/// <summary>
	/// ユニフォームのアセットバンドル名。例: ユニフォームID 12 → "uni_012"
	/// </summary>
	public static string GetUniFileName(int originTeamId, bool isHome)
	{
		return string.Format("uni_{0:D3}", GetUniformId(originTeamId, isHome));
	}

	/// <summary>
	/// アセットバンドル内のユニフォームテクスチャ名。例: "uni_012.png"
	/// </summary>
	public static string GetUniTextureFileName(int originTeamId, bool isHome)
	{
		return GetUniFileName(originTeamId, isHome) + ".png";
	}

	private static int GetUniformId(int originTeamId, bool isHome)
	{
		DataBase.OriginalTeamData team = DataBase.OriginalTeams.Get(originTeamId);
		if (team == null) {
			return 0;
		}
		return isHome ? team.home_uniform_id : team.road_uniform_id;
	}

	private static string GetBodyName(int originTeamId)
	{
		DataBase.OriginalTeamData team = DataBase.OriginalTeams.Get(originTeamId);
		return (team != null) ? team.body_id : "body";
	}

	private AssetBundleLoader GetLoader()
	{
		if (mLoader == null) {
			mLoader = gameObject.AddComponent<AssetBundleLoader>();
		}
		return mLoader;
	}

	private static GameObject InstantiateFromBundle(AssetBundleLoader loader, string bundlePath, string assetName)
	{
		GameObject obj = null;
		loader.LocalLoad(bundlePath, (AssetBundle bundle) => {
			if (bundle != null) {
				GameObject prefab = bundle.Load(assetName) as GameObject;
				if (prefab != null) {
					obj = Instantiate(prefab) as GameObject;
				}
				bundle.Unload(false);
			}
		});
		return obj;
	}

	private static void SetParent(GameObject child, GameObject parent)
	{
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
	}

	private static Transform FindChild(Transform root, string name)
	{
		Transform[] children = root.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < children.Length; i++) {
			if (string.Compare(children[i].name, name) == 0) {
				return children[i];
			}
		}
		return null;
	}

	/// <summary>
	/// mt_uniform gets the uniform texture; the number materials show one cell of the 10x10 number
	/// sheet, column number % 10 and row number / 10 from the top.
	/// </summary>
	private static void SetupUniform(GameObject body, Texture uniform, int uniformNumber)
	{
		SkinnedMeshRenderer[] renderers = body.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		int number = Mathf.Clamp(uniformNumber, 0, NUMBER_SHEET_DIVISION * NUMBER_SHEET_DIVISION - 1);
		float cell = 1.0f / NUMBER_SHEET_DIVISION;
		Vector2 numberOffset = new Vector2((number % NUMBER_SHEET_DIVISION) * cell, (NUMBER_SHEET_DIVISION - 1 - number / NUMBER_SHEET_DIVISION) * cell);

		for (int i = 0; i < renderers.Length; i++) {
			Material[] materials = renderers[i].materials;
			for (int j = 0; j < materials.Length; j++) {
				// Instantiated materials are named "mt_uniform (Instance)"; the name is cut at the
				// first space.
				string materialName = materials[j].name;
				int space = materialName.IndexOf(" ");
				if (space >= 0) {
					materialName = materialName.Substring(0, space);
				}

				if (string.Compare(materialName, MATERIAL_UNIFORM) == 0) {
					if (uniform != null) {
						materials[j].mainTexture = uniform;
					}
				} else if (string.Compare(materialName, MATERIAL_NUMBER_BACK) == 0 || string.Compare(materialName, MATERIAL_NUMBER_FRONT) == 0) {
					materials[j].mainTextureOffset = numberOffset;
					materials[j].mainTextureScale = new Vector2(cell, cell);
				}
			}
		}
	}
}
