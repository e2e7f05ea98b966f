/*
 * Draws a radar-style stat graph as a fan mesh whose vertex 0 is the centre and vertices 1 to 6
 * are spokes taken from the local positions of mVertexObjects. CreatePlane builds the mesh and
 * stores clamped target ratios, and repeated UpdatePlane calls grow each spoke from the centre
 * towards its ratio along an ease-out curve.
 */
using UnityEngine;

public class StatGraph : MonoBehaviour {

	[SerializeField]
	GameObject[] mVertexObjects;
	[SerializeField]
	UILabel[] mParamLabels;

	private MeshFilter mMeshFilter;
	private Vector3[] mVertices;
	private Vector2[] mUvs;
	/// <summary>
	/// Target scale per vertex in 0 to 1; index 0, the centre, is always 0.
	/// </summary>
	private float[] mParamRatio;
	/// <summary>
	/// Animation progress; once it reaches 1, UpdatePlane stops redrawing.
	/// </summary>
	private float mRatio;

	/// <summary>
	/// Extra ratios past the spokes are ignored and missing ones become 0; with seven vertex
	/// objects, ratios (1.4, 0.5) give spokes 1.0, 0.5, 0, 0, 0, 0. Clamping writes back into the
	/// caller's array.
	/// </summary>
	public void CreatePlane(params float[] parameterRatio) 
	{
		MeshRenderer meshRenderer = this.gameObject.GetComponent<MeshRenderer>(); 
		if (meshRenderer == null)
		{
			meshRenderer = this.gameObject.AddComponent<MeshRenderer>(); 
		}
		mMeshFilter = gameObject.GetComponent<MeshFilter>(); 
		if (mMeshFilter == null)
		{
			mMeshFilter = this.gameObject.AddComponent<MeshFilter>();
		}
		
		mVertices = new Vector3[mVertexObjects.Length];
		for (int i = 0; i < mVertexObjects.Length; i++)
		{
			mVertices[i] = mVertexObjects[i].transform.localPosition;
		}
		
		mUvs = new Vector2[mVertices.Length];
		for (int i = 0; i < mVertexObjects.Length; i++)
		{
			// UVs reuse each vertex's local x and y.
			mUvs[i] = new Vector2(mVertices[i].x, mVertices[i].y);
		}
		
		Mesh mesh = new Mesh();
		mesh.name = "Mesh";
		mesh.vertices = mVertices;
		mesh.uv = mUvs;
		// Six triangles fan around vertex 0, joining each pair of neighbouring spokes and closing
		// from 6 back to 1.
		mesh.triangles = new int[]{ 0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 5, 0, 5, 6, 0, 6, 1 };
		mesh.RecalculateNormals();
		
		mMeshFilter.mesh = mesh;
		
		// パラメータの割合を格納
		mParamRatio = new float[mVertexObjects.Length];
		for (int i = 0; i < mVertexObjects.Length; i++)
		{
			if (i == 0)
			{
				mParamRatio[i] = 0;
			}
			else if (i < parameterRatio.Length + 1)
			{
				parameterRatio[i - 1] = Mathf.Clamp(parameterRatio[i - 1], 0.0f, 1.0f);

				mParamRatio[i] = parameterRatio[i - 1];
			}
			else
			{
				mParamRatio[i] = 0;
			}
		}
		
		// パラメータの割合に変化させる比率(0~1)
		mRatio = 0.0f;
		
		// 実際に変化させる
		DrawPlane(mRatio);
		SetupParamLabels();
	}
	
	/// <summary>
	/// time is added straight to the 0 to 1 progress, so steps of 0.02 stop redrawing after 50
	/// calls.
	/// </summary>
	public void UpdatePlane(float time)
	{
		mRatio += time;
		
		if (mRatio >= 1.0f)
		{
			return;
		}
		DrawPlane(mRatio);
	}
	
	/// <summary>
	/// Labels 1 to 6 match spokes 1 to 6 in the order shoot, dribble, pass, block, steal, pass cut;
	/// label 0 is left as it is.
	/// </summary>
	void SetupParamLabels()
	{
		mParamLabels[1].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_SHOOT");
		mParamLabels[2].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_DRIBBLE");
		mParamLabels[3].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_PASS");
		mParamLabels[4].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_BLOCK");
		mParamLabels[5].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_STEAL");
		mParamLabels[6].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_PASS_CUT");
	}
	
	/// <summary>
	/// 平面を描く
	/// </summary>
	/// <param name="ratio">パラメータの割合の割合(0~1)</param>
	private void DrawPlane(float ratio) 
	{
		for (int i = 0; i < mVertexObjects.Length; i++)
		{
			if (mVertexObjects[i] != null)
			{
				// Each spoke is its original local position scaled by the eased value between 0
				// and its ratio at the current progress, read from the field mRatio.
				mVertices[i] = mVertexObjects[i].transform.localPosition * (Util.Lerp.EaseOutQnt(mRatio, 0, mParamRatio[i]));
			}
		}
		
		// メッシュを更新する
		mMeshFilter.mesh.vertices = mVertices;
		mMeshFilter.mesh.RecalculateNormals();
	}
}
