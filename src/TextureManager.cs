/*
 * Renders player models into RenderTextures through a normally disabled camera and keeps recent
 * results in a small pool. GetFaceTexture returns the texture at once. Its picture is drawn either
 * immediately by Capture, or by a coroutine that first waits for the model data check and then
 * captures. The optional callback runs after the capture in both paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TextureManager : Singleton<TextureManager>
{
	/// <summary>
	/// Oldest entries are dropped once the pool holds more than 20, so it can reach 21 entries.
	/// </summary>
	private const int MaxPoolLength = 20;

	public enum TextureType
	{
		Face,
		All,
	}

	private class FaceTexture
	{
		public int playerId;
		public int teamId;
		public bool isHome;
		public bool isReverse;
		public Texture texture;
		public TextureType type;
	}
	
	[SerializeField]
	private Camera modelCamera;
	
	private List<FaceTexture> faceTextures;

	public void Awake()
	{
		// Kept disabled so it draws only on the explicit Render calls.
		modelCamera.enabled = false;
	}

	public static Texture GetFaceTexture(int _playerID, int _teamId, bool _isHome, bool _reverse = false, bool _checkedModel = false, bool _isPool = true, int _width = 256, int _height = 256, Action callback = null, TextureType _type = TextureType.Face)
	{
		if( m_instance == null )
		{
			CreateInstance();
		}
		
		if (!Application.HasProLicense())
		{
			// Without a Pro license no texture is produced and callers get null.
			return null;
		}

		if (Instance.faceTextures == null)
		{
			Instance.faceTextures = new List<FaceTexture>();
		}

		// The pool key is player, team, home flag, type and reverse flag.
		FaceTexture faceTexture = Instance.faceTextures.SingleOrDefault(n => n.playerId == _playerID
			&& n.teamId == _teamId
			&& n.isHome == _isHome
			&& n.type == _type
			&& n.isReverse == _reverse);
		
		// With pooling off, any cached entry is ignored and the new texture is not added to the
		// pool.
		if (!_isPool)
		{
			faceTexture = null;
		}

		if (faceTexture == null)
		{
			// For example, at 21 entries index 0 is removed before the add, which keeps the pool
			// at 21.
			if (Instance.faceTextures.Count > MaxPoolLength)
			{
				Instance.faceTextures.RemoveAt(0);
			}

			RenderTexture renderTex = new RenderTexture(_width, _height, 32);
			RenderTexture normalTex = new RenderTexture(_width, _height, 32);

			faceTexture = new FaceTexture();
			faceTexture.texture = renderTex;
			faceTexture.isReverse = _reverse;
			faceTexture.playerId = _playerID;
			faceTexture.teamId = _teamId;
			faceTexture.isHome = _isHome;
			faceTexture.type = _type;

			if (_isPool)
			{
				Instance.faceTextures.Add(faceTexture);
			}

			// モデルをチェックしてモデル情報がなければダウンロードしてから生成、あれば生成するだけ
			if (_checkedModel)
			{
				Instance.Capture(faceTexture, _playerID, _teamId, _isHome, _isPool);

				if (callback != null)
				{
					callback();
				}
			}
			else
			{
				// Draws one frame of the camera's current view into the new texture before the
				// coroutine captures the player.
				Instance.modelCamera.enabled = true;
				Instance.modelCamera.targetTexture = renderTex;
				Instance.modelCamera.Render();
				Instance.modelCamera.targetTexture = null;
				Instance.modelCamera.enabled = false;

				Instance.StartCoroutine(Instance.CreateFaceTextureAfterCheck(faceTexture, _playerID, _teamId, _isHome, _isPool, callback));
			}
		}

		return faceTexture.texture;
	}

	/// <summary>
	/// テクスチャをキャプチャする.
	/// </summary>
	/// <param name="_faceTexture">格納先.</param>
	/// <param name="_playerID">選手ID.</param>
	/// <param name="_teamId">チームID.</param>
	/// <param name="_isHome">自軍かどうか.</param>
	/// <param name="_isPool">プールするかどうか.</param>
	private void Capture(FaceTexture _faceTexture, int _playerID, int _teamId, bool _isHome, bool _isPool)
	{
		// 指定されたプレーヤをメッシュからシーンを生成
		GameObject player = CT_ModelManager.Generate(_playerID, _teamId, DataBase.Players.Get(_playerID).uniform_number, _isHome);
		TeamUtility.ChangeLayersChildlen(player, "Model");

		Animator anim = player.GetComponentInChildren<Animator>();
		anim.Play("idle_01");
		// Update(0) evaluates the idle pose immediately, so the render below already shows it.
		anim.Update(0);

		// 顔画像の場合
		if (_faceTexture.type == TextureType.Face)
		{
			// 座標設定
			Transform rootTransform = player.transform.GetChild(0).FindChild("skl_all");
			Transform headTransform = rootTransform.FindChild("root/upperbody/chest/neck/head");

			if (_isPool)
			{
				// Moves the root by minus the head's world x and z, which centres the head
				// horizontally when the root starts at the origin. Unpooled captures get an extra
				// (-0.3, -0.5) offset.
				rootTransform.localPosition = new Vector3(-headTransform.position.x, 0, -headTransform.position.z);
			}
			else
			{
				rootTransform.localPosition = new Vector3(-headTransform.position.x + -0.3f, 0, -headTransform.position.z + -0.5f);
			}
		}
		else
		{
			Transform rootTransform = player.transform.GetChild(0).FindChild("skl_all");
			// Whole-body captures shift the player by (0, 0.5, 4) instead of centring the head.
			player.transform.position += new Vector3(0.0f, 0.5f, 4.0f);
		}

		if (_faceTexture.isReverse)
		{
			// The reverse flag flips the facing to -150 degrees instead of 150 about Y.
			player.transform.rotation = Quaternion.Euler(new Vector3(0, -150, 0));
		}
		else
		{
			player.transform.rotation = Quaternion.Euler(new Vector3(0, 150, 0));
		}

		modelCamera.enabled = true;
		modelCamera.targetTexture = _faceTexture.texture as RenderTexture;
		modelCamera.Render();
		modelCamera.enabled = false;

		// Deactivated first because Destroy takes effect only at the end of the frame.
		player.SetActive(false);
		GameObject.Destroy(player);
	}
	
	private IEnumerator CreateFaceTextureAfterCheck(FaceTexture _faceTexture, int _playerID, int _teamId, bool _isHome, bool _isPool, Action callback)
	{
		// Waits for CT_ModelManager's model check to finish before capturing.
		yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(_playerID, _teamId));

		Capture(_faceTexture, _playerID, _teamId, _isHome, _isPool);

		if (callback != null)
		{
			callback();
		}
	}

	public static void ClearFaceTextures()
	{
		if (Instance.faceTextures != null)
		{
			Instance.faceTextures.Clear();
		}
	}
}
