/*
 * Builds a player's face texture with TextureManager.GetFaceTexture and shows it in a UITexture.
 * The load runs as a coroutine on Model3DCoroutineTarget when that is set, or on this component
 * otherwise. Refresh starts a load only when IsCreated is false, both ids are non-zero and the
 * runner is active, and it stops any earlier load first. Changing PlayerId or TeamId, or calling
 * Setup, triggers a load, and OnEnable retries when nothing has been created. The running
 * coroutine and its runner are kept together so StopCreatingTexture, which is also called on
 * destroy, can stop it.
 */
using UnityEngine;
using System.Collections;

namespace RENLEZA
{
	public class PlayerFace : MonoBehaviour
	{
		public MonoBehaviour Model3DCoroutineTarget
		{
			get{ return m_3dModelCoroutineTarget; }
			set{ m_3dModelCoroutineTarget = value; }
		}

		[SerializeField][HeaderAttribute( "--- output ---" )]
		private UITexture m_outputTexture;


		[SerializeField] private int m_playerId;
		public int PlayerId
		{
			get{ return m_playerId; }
			set
			{
				if( m_playerId != value )
				{
					m_playerId = value;
					// An invalid pair counts as created, so Refresh exits. For example, PlayerId
					// 12 with TeamId 0 gives IsCreated true and loads nothing, while two non-zero
					// ids give false and start a load.
					IsCreated = !IsValidPlayer;
					Refresh();
				}
			}
		}


		[SerializeField] private int m_teamId;
		public int TeamId
		{
			get{ return m_teamId; }
			set
			{ 
				if( m_teamId != value ){
					m_teamId = value;
					IsCreated = !IsValidPlayer;
					Refresh();
				}
			}
		}

		
		private enum UniformKind{ Home, Away, }
		[SerializeField] private UniformKind m_uniformKind;

		private enum Direction{ Left, Right, }
		[SerializeField] private Direction m_direction;
		

		[SerializeField] private bool m_isCreating;
		public bool IsCreating
		{
			get{ return m_isCreating; }
			private set{ m_isCreating = value; }
		}


		[SerializeField] private bool m_isCreated;
		public bool IsCreated
		{
			get{ return m_isCreated; }
			private set
			{ 
				m_isCreated = value;
				Debug.Log( "Is Created: " + m_isCreated );
			}
		}


		/// <summary>
		/// A zero in either id means no face is loaded.
		/// </summary>
		public bool IsValidPlayer { get { return ( PlayerId != 0 && TeamId != 0 ); } }
		
		
		[SerializeField] private MonoBehaviour m_3dModelCoroutineTarget;


		private System.Collections.IEnumerator m_creatingCoroutine;
		/// <summary>
		/// Kept because StopCoroutine must be called on the same behaviour that started the
		/// coroutine.
		/// </summary>
		private MonoBehaviour m_runningCoroutineTarget;
		

		private void Awake()
		{
			if( m_outputTexture == null ){
				// Fails at wake-up when no output texture is assigned, since every load writes to
				// it.
				throw new System.NullReferenceException( "'Output Texture' is null." );
			}
		}

		private void OnDestroy()
		{
			StopCreatingTexture();
		}

		private void OnEnable()
		{
			// Retries after activation, covering a Refresh that returned early because the runner
			// was inactive.
			if( !IsCreated ){
				Refresh();
			}
		}

		public void Setup( int playerId ) 
		{
			DataBase.PlayerData playerData = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get( playerId );

			if( playerData == null ){
				Debug.LogWarning( "<color=yellow>選手データがありません。</color>（playerId = " + playerId + "）" );
				return;
			}
			// Uses the player's original team as the team id.
			this.Setup( playerData.player_id, playerData.original_team_id );
		}


		public void Setup( int playerId, int teamId ) 
		{
			DataBase.PlayerData playerData = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get( playerId );

			if( playerData == null ){
				Debug.LogWarning( "<color=yellow>選手データがありません。</color>（playerId = " + playerId + "）" );
				return;
			}
			
			// Fields are written directly, skipping the setters, and IsCreated is forced false so
			// the face reloads even when the ids are unchanged.
			m_playerId = playerId;
			m_teamId = teamId;

			IsCreated = false;
			Refresh();
		}


		public void Refresh()
		{
			if( IsCreated || !IsValidPlayer ){
				return;
			}

			MonoBehaviour coroutineTarget = Model3DCoroutineTarget ?? this;
			if( !coroutineTarget.gameObject.activeInHierarchy ){
				// Unity cannot start coroutines on an inactive GameObject, so this returns with
				// IsCreated still false.
				Debug.LogWarning( "<color=yellow>not active!!!</color> (" + m_outputTexture + ")" );
				return;
			}

			// 動いている更新処理の停止
			this.StopCreatingTexture();

			// 更新開始
			m_creatingCoroutine = CreateTextureCoroutine();
			m_runningCoroutineTarget = coroutineTarget;
			m_runningCoroutineTarget.StartCoroutine( m_creatingCoroutine );

			Debug.Log( "<color=orange>選手顔の読み込みはこいつに行ってもらう: " + m_runningCoroutineTarget + "</color>" );
		}


		private System.Collections.IEnumerator CreateTextureCoroutine()
		{
			this.IsCreating = true;
			this.IsCreated = false;
			Texture tmp = null;


			// The two flags come from the serialized home-uniform and left-direction choices, and
			// the texture is requested at 256 by 256.
			tmp = TextureManager.GetFaceTexture( m_playerId, m_teamId, m_uniformKind == UniformKind.Home, m_direction == Direction.Left, false, true, 256, 256, null );
			do{
				// Yields at least one frame before the texture is assigned.
				yield return null;
			} while( tmp == null );
			m_outputTexture.mainTexture = tmp;
			Debug.Log( "<color=orange>選手顔テクスチャつくった。（playerId: " + m_playerId + ", teamId: " + m_teamId + "）</color>" );

			this.IsCreating = false;
			this.IsCreated = true;
		}


		public void StopCreatingTexture()
		{
			if( m_creatingCoroutine == null ){
				Debug.LogWarning( "<color=yellow>更新処理は行われていません。</color>" );
				return;
			}

			m_runningCoroutineTarget.StopCoroutine( m_creatingCoroutine );
			// Both references are cleared so the next Refresh starts without a stored coroutine.
			m_runningCoroutineTarget = null;
			m_creatingCoroutine = null;
		}
	}
}
