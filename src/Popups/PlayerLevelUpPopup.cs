/*
 * Shows how a player changed in a level up. Setup stores both player records, fills the
 * PlayerWindow with the new record, fills the level and max-level rows, the ability rows and the
 * skill indicators, and must run before Open, Decide or Cancel, which throw otherwise. Open
 * applies the jingle setting, shows the object, plays its tween, refreshes the title sprite and
 * starts a coroutine that loads and places a 3D model of the player. Taps are ignored until that
 * coroutine finishes. Close snaps the count-up numbers to their final values, hides the object,
 * destroys the model and raises the base OnClosed.
 */
using DataBase;
using UnityEngine;

namespace Popups
{
	[RequireComponent(typeof(PlayerWindow))]
	public class PlayerLevelUpPopup : PopupBase
	{
		PlayerWindow m_playerWindow;

		Network.UserPlayerData m_beforeUserPlayer;

		Network.UserPlayerData m_afterUserPlayer;

		/// <summary>
		/// Set only at the very end of Setup. Nothing in this class sets it back to false.
		/// </summary>
		bool m_isSetup;



		[Tooltip("タイトルを表示するスプライト")]
		[SerializeField]
		UISprite m_titleSprite;

		[ExecuteButton("RefreshTitleSprite", "タイトル表示を更新する")]
		[SerializeField]
		[Header("Title Type, Title Sprite を選択してからこのボタンを押してください。")]
		int _Reserved1;



		[Header("選手パラメータの変化前")]
		[Header("★ 選手パラメータ表示")]
		[SerializeField]
		ParameterBeforeAfter m_currentLevel;

		[SerializeField]
		[Header("選手パラメータの変化後")]
		ParameterBeforeAfter m_maxLevel;

		[SerializeField]
		[Header("選手の能力値表示のグループオブジェクト")]
		GameObject m_parameterGroup;

		/// <summary>
		/// Filled on the first read of Parameters, including inactive children. Stays null while no
		/// parameter group is assigned.
		/// </summary>
		ParameterBeforeAfter[] m_cachedParameters;

		[SerializeField]
		[Tooltip("スキル情報表示のグループオブジェクトを指定します。")]
		GameObject m_skillGroup;

		PlayerSkillIndicator[] m_cachedSkillIndicators;

		[Header("プレースタイルを表示するラベル")]
		[SerializeField]
		UILabel m_playstyleLabel;

		[SerializeField]
		private bool m_playJingle = true;

		bool m_isPlayer3DModelLoading;
		GameObject m_model;
		[SerializeField]
		[Header("3Dモデルを配置する元のTransform")]
		Transform m_modelTransform;

		bool mIsOppUniformHome;

		[SerializeField]
		[Header("タイトルの種類")]

		[Header("★ タイトル")]
		private PlayerPopupTitle m_titleType = PlayerPopupTitle.LevelUp;
		/// <summary>
		/// Passed to CT_ModelManager.Generate to pick the uniform. SetHomeAndAway resets it before
		/// each model load, so the initializer matters only until then.
		/// </summary>
		bool mIsOwnUniformHome = true;


		public PlayerWindow PlayerWindow
		{
			get
			{
				if (m_playerWindow == null)
				{
					m_playerWindow = GetComponent<PlayerWindow>();
				}
				return m_playerWindow;
			}
		}

		public Network.UserPlayerData BeforeUserPlayer
		{
			get { return m_beforeUserPlayer; }
			set
			{
				if (value == null)
				{
					m_beforeUserPlayer = null;
				}
				else
				{
					// Stores the result of value.Clone() rather than the caller's reference.
					// Assigning null clears the field.
					m_beforeUserPlayer = value.Clone() as Network.UserPlayerData;
				}
			}
		}

		public Network.UserPlayerData AfterUserPlayer
		{
			get { return m_afterUserPlayer; }
			set
			{
				if (value == null)
				{
					m_afterUserPlayer = null;
				}
				else
				{
					m_afterUserPlayer = value.Clone() as Network.UserPlayerData;
				}
			}
		}

		public PlayerPopupTitle TitleType
		{
			get
			{
				return this.m_titleType;
			}
			set
			{
				this.m_titleType = value;
				// Changing the title type refreshes the sprite at once.
				this.RefreshTitleSprite();
			}
		}

		public ParameterBeforeAfter[] Parameters
		{
			get
			{
				if (m_parameterGroup != null && m_cachedParameters == null)
				{
					m_cachedParameters = m_parameterGroup.GetComponentsInChildren<ParameterBeforeAfter>(true);
				}
				return m_cachedParameters;
			}
		}

		public PlayerSkillIndicator[] SkillIndicators
		{
			get
			{
				if (m_skillGroup != null && m_cachedSkillIndicators == null)
				{
					// On the first read only, every indicator's unknown-value text is set to the
					// no-data string, and the indicator list is logged.
					m_cachedSkillIndicators = m_skillGroup.GetComponentsInChildren<PlayerSkillIndicator>(true);

					var log = "skill indicators: " + m_cachedSkillIndicators.Length + "\n";
					foreach (var i in m_cachedSkillIndicators)
					{
						log += i + "\n";
						i.SkillName.UnknownValueText =
							TextResources.Change("COMMON_NO_DATA");
					}
					Debug.Log(log);
				}
				return m_cachedSkillIndicators;
			}
		}

		public void Setup(Network.UserPlayerData beforePlayer, Network.UserPlayerData afterPlayer)
		{
			// The global match type is saved and forced to NotMatch for the duration of Setup, so
			// calls made here see no match in progress. It is restored at the end.
			var save = TeamUtility._MatchType;
			TeamUtility._MatchType =
				GameDecisions.StateTypes.MatchType.NotMatch;

			this.BeforeUserPlayer = beforePlayer;
			this.AfterUserPlayer = afterPlayer;

			// Equal levels are only logged; the rows are still filled in and show the same value
			// before and after.
			if (this.BeforeUserPlayer.level == this.AfterUserPlayer.level)
			{
				Debug.Log("Level Equal!!");
			}

			this.PlayerWindow.Setup(afterPlayer);



			if (m_currentLevel != null)
			{
				var name = TextResources.Change("COMMON_LV");
				var beforeValue = beforePlayer.level;
				var afterValue = afterPlayer.level;
				m_currentLevel.Setup(name, beforeValue, afterValue);
			}

			if (m_maxLevel != null)
			{
				var name = TextResources.Change("COMMON_LV_MAX");
				// Max level comes from each record's rarity, so a rarity change appears as a
				// change in max level.
				var beforeValue = DataBase.Rarities.Get(beforePlayer.rarity_id).max_level;
				var afterValue = DataBase.Rarities.Get(afterPlayer.rarity_id).max_level;
				m_maxLevel.Setup(name, beforeValue, afterValue);
			}

			// Row i shows ParamType i + 1, and the last row shows total power instead. For
			// example, with 6 rows, rows 0 to 4 show ParamType 1 to 5 and row 5 shows total power.
			for (var i = 0; i < this.Parameters.Length; i++)
			{
				var param = (ParamType)(i + 1);

				string name;
				int beforeValue, afterValue;

				if (i == this.Parameters.Length - 1)
				{
					// The NGUI color tags [ffb200] and [-] tint only the total-power label.
					name = "[ffb200]" + TextResources.Change("COMMON_TOTAL_POWER") + "[-]";
					beforeValue = TeamUtility.TotalPower(beforePlayer);
					afterValue = TeamUtility.TotalPower(afterPlayer);
				}
				else
				{
					name = PlayerDataUtility.AbilityParameterName(param);
					beforeValue =
						PlayerDataUtility.GetOneParam(beforePlayer, param, false);
					afterValue = PlayerDataUtility.GetOneParam(afterPlayer, param, false);
				}
				this.Parameters[i].Setup(name, beforeValue, afterValue);
			}



			// The play style is taken from the before record's player.
			m_playstyleLabel.text = PlayerTypeNames.Change(
				Players.Get(beforePlayer.player_id).player_type_id);



			//---------------------------------------------------------
			//スキルアイコン
			//---------------------------------------------------------
			var beforeSkillIdList = new int[]
				{
					beforePlayer.skill_id1,
					beforePlayer.skill_id2,
					beforePlayer.skill_id3,
					0,
				};
			// Both lists hold the three skill ids plus a fixed 0 in slot 3. Indicator 3 therefore
			// compares 0 with 0 and never shows an after value, and any indicator from index 4 on
			// is set to empty.
			var afterSkillIdList = new int[]
				{
					afterPlayer.skill_id1,
					afterPlayer.skill_id2,
					afterPlayer.skill_id3,
					0,
				};

			for (var i = 0; i < this.SkillIndicators.Length; i++)
			{
				var indicator = this.SkillIndicators[i];
				if (!(i < beforeSkillIdList.Length && i < afterSkillIdList.Length))
				{
					indicator.SetupToEmpty();
					continue;
				}

				var before = Skills.Get(beforeSkillIdList[i]);
				var after = Skills.Get(afterSkillIdList[i]);

				var isChanged = beforeSkillIdList[i] != afterSkillIdList[i];

				indicator.Setup(before);
				// This is an assignment, not a comparison: the after group's visibility is set to
				// isChanged and then tested. For example, skill ids 12 and 15 show the after group
				// with the level of skill 15, while equal ids hide it.
				if (indicator.IsAfterGroupVisible = isChanged)
				{
					indicator.SkillLevel.Value = after.level;
				}
			}

			m_isSetup = true;

			TeamUtility._MatchType = save;
		}

		void Start ()
		{
			// Sizes the collider to the parent panel's view, so a tap anywhere in the view reaches
			// OnClick and closes the popup.
			FitToScreenSize();
		}

		void OnClick ()
		{
			// Taps are ignored while the model is loading. A Close at that point would run
			// Uninitialize3D before m_model is set, and the newly created model would remain.
			if (m_isPlayer3DModelLoading)
			{
				Debug.LogWarning("<color=yellow>3Dモデル読み込み中なので何もしない！</color>");
				return;
			}

			Decide();
		}

		public override bool Open()
		{
			if (!m_isSetup) {
				throw new System.InvalidOperationException("PlayerLevelUpPopup#Setup が呼び出されていません！");
			}
		
			// The m_playJingle flag is applied to the jingle sounds before the object is shown.
			this.SetupJingle();

			SetVisible(true);

			// Plays the UIPlayTween on this object directly rather than through the base tween
			// helpers, so no finish callback is involved. Open always returns true.
			var playTween = GetComponent<UIPlayTween>();
			if (playTween != null)
			{
				playTween.Play(true);
			}

			RefreshTitleSprite();

			// The model loads asynchronously, so Open returns before it is in place.
			StartCoroutine(this.Initialize3D());
			
			return true;
		}
		public override bool Close()
		{
			// Ends every count-up at once, so the numbers show their final values rather than
			// stopping partway.
			foreach (var effect in GetComponentsInChildren<ParameterBeforeAfter>(true))
			{
				effect.Before.Countup.ForcedFinish();
				effect.After.Countup.ForcedFinish();
			}
			SetVisible(false);

			this.Uninitialize3D();

			// Raises OnClose directly, passing m_isPositiveAnswer, which this class never sets.
			// Close always returns true.
			OnClosed();
			return true;
		}
		protected override bool Decide()
		{
			if (!m_isSetup) {
				throw new System.InvalidOperationException("PlayerLevelUpPopup#Setup が呼び出されていません！");
			}
			
			return Close();
		}
		protected override bool Cancel()
		{
			if (!m_isSetup) {
				throw new System.InvalidOperationException("PlayerLevelUpPopup#Setup が呼び出されていません！");
			}
			
			return Close();
		}

		/// <summary>
		/// Setup runs first and the jingle flag is set next, so the Open that follows works on the
		/// new data and the given flag.
		/// </summary>
		public bool Open(
			Network.UserPlayerData beforeUserPlayer,
			Network.UserPlayerData afterUserPlayer,
			bool playJingle)
		{
			this.Setup(beforeUserPlayer, afterUserPlayer);
			this.m_playJingle = playJingle;
			return this.Open();
		}

		System.Collections.IEnumerator Initialize3D()
		{
			m_isPlayer3DModelLoading = true;

			var player = Players.Get(this.BeforeUserPlayer.player_id);

			var affiliationTeamNo = GameStateManager.Instance.User.Value.original_team_id; 
			
			// This starts the model check without waiting for it. GeneratePlayer3D runs the same
			// check again and waits for it to finish.
			var checking = CT_ModelManager.Instance.CheckModelData(
				player.player_id,
				affiliationTeamNo);
			StartCoroutine(checking);

			// Sets the uniform flags before the model is generated, which is the point where they
			// are read.
			SetHomeAndAway();

			yield return StartCoroutine(GeneratePlayer3D(
				player.player_id,
				affiliationTeamNo,
				player.uniform_number));

			// Cleared only after the model is placed, so OnClick ignores taps for the whole load.
			m_isPlayer3DModelLoading = false;
		}

		void Uninitialize3D()
		{
			if (m_model != null)
			{
				UnityEngine.Object.Destroy(m_model);
				m_model = null;
			}
		}
		private void SetupJingle()
		{
			foreach (var playSound in
				this.GetComponentsInChildren<CTPlaySound>(true))
			{
				if (playSound.SoundKind ==
					CTPlaySound.SoundType.JINGLE)
				{
					playSound.enabled = m_playJingle;
				}
			}
		}

		[ContextMenu("タイトル表示を更新する")]
		void RefreshTitleSprite()
		{
			Debug.Log("<color=gray>タイトル表示を更新する" +
					"（Title: '" + this.TitleType + "'）</color>");

			if (m_titleSprite != null)
			{
				// The sprite name comes from the title type's attribute. The sprite is then
				// resized to the atlas sprite's width while keeping its current height.
				var attribute = TitleType.GetSpriteAttribute();
				if (attribute != null)
				{
					m_titleSprite.spriteName = attribute.SpriteName;
					var data = m_titleSprite.GetAtlasSprite();
					if (data != null)
					{
						m_titleSprite.SetDimensions(
							data.width,
							m_titleSprite.height);
					}
				}
			}
		}

		private System.Collections.IEnumerator GeneratePlayer3D(
			int in_playerId,
			int in_originalTeamId,
			int in_backNumber)
		{
			// Any earlier model is destroyed first, so only one model exists under the model
			// transform at a time.
			if (m_model != null)
			{
				UnityEngine.Object.Destroy(m_model);
				m_model = null;
			}

			yield return StartCoroutine(
				CT_ModelManager.Instance.CheckModelData(in_playerId,in_originalTeamId));

			GameObject obj = null;

			obj = CT_ModelManager.Generate(
				in_playerId,
				in_originalTeamId,
				in_backNumber,
				mIsOwnUniformHome);

			TeamUtility.ChangeLayersChildlen(obj, "Model");
			obj.name = "player";

			Transform ts = obj.transform.GetChild(0);
			// The idle animation is applied to the model's first child, not to its root.
			AnimationControll.ChangeAnim(ts.gameObject, "idle_01");

			obj.transform.parent = m_modelTransform;
			obj.transform.localPosition = new Vector3(0f, 0.0f, 0.0f);
			// The model is turned -160 degrees about Y and scaled by 200 in the local space of
			// m_modelTransform.
			obj.transform.localEulerAngles = new Vector3(0f, -160f, 0f);
			obj.transform.localScale = new Vector3(200f, 200f, 200f);

			// FindChild returns null for a missing path, in which case there is no shadow to hide.
			Transform shadowTransform = obj.transform.FindChild("PlayerBaseRoot(Clone)(Clone)/shadow(Clone)");
			GameObject shadow = shadowTransform != null ? shadowTransform.gameObject : null;
			if (shadow != null)
			{
				shadow.SetActive(false);
			}

			m_model = obj;

			m_model.SetActive(true);

		}


		/// <summary>
		/// The result depends only on SpecialQuestId: a nonzero value gives true whatever QuestId
		/// is.
		/// </summary>
		bool IsSpecialQuest()
		{
			bool isSpeciial = false;
			if (GameStateManager.Instance.QuestId != 0)
			{
				isSpeciial = false;
			}
			if (GameStateManager.Instance.SpecialQuestId != 0)
			{
				isSpeciial = true;
			}
			return isSpeciial;
		}


		private void SetupUniformHomeAndAway()
		{
			int uniform_home_and_away_flg = (int)GameDecisions.UniformHomeAndAwayFlg.HomeUniformOnly;

			if (TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.SpecialMatch)
			{
				uniform_home_and_away_flg 
					= SpecialMatches.Get(GameStateManager.Instance.SpecialMatchId).uniform_home_and_away_flg;
			}
			else
			{
				// A special match reads its flag from the special match table. Otherwise the
				// special quest table is used when a special quest id is set, and the regular
				// quest table when it is not.
				if (IsSpecialQuest())
				{
					uniform_home_and_away_flg
						= SpecialQuests.Get(GameStateManager.Instance.SpecialQuestId).uniform_home_and_away_flg;
				}
				else
				{
					uniform_home_and_away_flg
						= Quests.Get(GameStateManager.Instance.QuestId).uniform_home_and_away_flg;
				}
			}

			// Maps the flag to the own-team and opponent uniforms. A value that matches no case
			// leaves both fields as SetHomeAndAway set them (own home, opponent away).
			switch (uniform_home_and_away_flg)
			{
				case (int)GameDecisions.UniformHomeAndAwayFlg.AwayUniformOnly:
					mIsOwnUniformHome = false;
					mIsOppUniformHome = true;
					break;

				case (int)GameDecisions.UniformHomeAndAwayFlg.HomeUniformOnly:
					mIsOwnUniformHome = true;
					mIsOppUniformHome = false;
					break;

				case (int)GameDecisions.UniformHomeAndAwayFlg.HomeUniformAlways:
					mIsOwnUniformHome = true;
					mIsOppUniformHome = true;
					break;

				case (int)GameDecisions.UniformHomeAndAwayFlg.AwayUniformAlways:
					mIsOwnUniformHome = false;
					mIsOppUniformHome = false;
					break;
			}

		}


		/// <summary>
		/// キャラクターのHOME/AWAYユニフォームの設定.
		/// </summary>
		private void SetHomeAndAway()
        {
			// Starts from own home and opponent away. Championship and any unlisted match type
			// keep these values, a friendly match swaps them, and quest and special match take
			// them from quest data.
			mIsOwnUniformHome = true;
			mIsOppUniformHome = false;

			switch (TeamUtility._MatchType)
			{
				case GameDecisions.StateTypes.MatchType.Championship:
					break;

					// フレンド対戦
				case GameDecisions.StateTypes.MatchType.FriendlyMatch:
					mIsOwnUniformHome = false;
					mIsOppUniformHome = true;
					break;

					// クエスト
				case GameDecisions.StateTypes.MatchType.Quest:
				case GameDecisions.StateTypes.MatchType.SpecialMatch: // スペシャルマッチはクエストと同じ
					SetupUniformHomeAndAway();
					break;
			}
        }
	}
}
