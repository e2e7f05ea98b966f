/*
 * Fills a player card UI from master player data, from a user-owned player, or as an empty or
 * unknown slot, writing name, season, level, experience, total power, rarity stars, limit-break
 * markers, skills, position, team logo and face texture. Each Setup path stores the player in
 * m_playerData and m_userPlayer first, because the refresh helpers read those fields while the
 * property setters run. Numeric values go through UpdateLabelInternal, which either counts up or
 * applies at once depending on the duration last passed to Change; each callback then refreshes
 * the widgets that depend on that value. Optional parts do nothing when their references are not
 * assigned in the inspector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using Network;
using UnityEngine;
using RENLEZA;


public class PlayerWindow : MonoBehaviour
{
	public const string EmptyPlayerSeason = "";
	public const string UnknownPlayerSeason = "";

	/// <summary>
	/// Used as MaxBreakthrough by both Setup overloads; SetupToEmpty and SetupToUnknown use 0
	/// instead.
	/// </summary>
	const int DefaultMaxBreakthroughCount = 3;

	public const string BreakthroughMarkerMaxSprite = "light_03GOOD";
	public const string BreakthroughMarketNormalSprite = "light_05";

	[SerializeField]
	[HeaderAttribute("★ UI")]
	[HeaderAttribute("選手名とシリーズ名")]
	[TooltipAttribute("選手名を表示するラベルを指定します。")]
	UILabel m_nameLabel;
	[SerializeField]
	[TooltipAttribute("シリーズ名を表示するラベルを指定します。")]
	UILabel m_seasonLabel;

	[SerializeField]
	[HeaderAttribute("チームロゴ")]
	[TooltipAttribute("チームロゴを表示するスプライトを指定します。")]
	UISprite m_teamLogoSprite;

	[SerializeField]
	[HeaderAttribute("レベル")]
	[TooltipAttribute("現在のレベル値を表示するラベルに関する設定です。")]
	ParameterIntLabel m_currentLevel;
	[SerializeField]
	[TooltipAttribute("最大レベル値を表示するラベルに関する設定です。")]
	ParameterIntLabel m_maxLevel;

	[SerializeField]
	[TooltipAttribute("レベルが最大になっている時に表示するウィジェットを指定します。")]
	UIWidget m_levelMaxWidget;

	[SerializeField]
	[HeaderAttribute("経験値")]
	[TooltipAttribute("現在のレベルになってからの獲得経験値を表示するラベルに関する設定です。")]
	ParameterIntLabel m_currentExp;
	[SerializeField]
	[TooltipAttribute("次のレベルになるまでに必要な経験値を表示するラベルに関する設定です。")]
	ParameterIntLabel m_maxExp;
	[SerializeField]
	[TooltipAttribute("経験値のバーとして扱うスプライトを設定します。")]
	UISprite m_expGaugeSprite;
	/// <summary>
	/// Fill ratio of the experience bar; RefreshExp recomputes it from the current and required
	/// experience whenever either of them changes.
	/// </summary>
	[SerializeField]
	[Range(0f, 1f)]
	float m_expProgress;

	[SerializeField]
	[HeaderAttribute("総合力")]
	[TooltipAttribute("総合力値を表示するラベルに関する設定です。")]
	ParameterIntLabel m_totalPower;

	/// <summary>
	/// Number of rarity stars shown: star i is active only while i &lt; m_rarity.
	/// </summary>
	int m_rarity;
    [SerializeField]
    [HeaderAttribute("レアリティ")]
    [TooltipAttribute("レアリティのアイコンとして扱うスプライトを設定します。")]
    UISprite[] m_rarityStars;

	[SerializeField]
	[HeaderAttribute("リミットブレイクマーカー")]
	[TooltipAttribute("リミットブレイクマーカーとして扱うウィジェットを任意の個数だけ指定してください。（通常は、リミットブレイク回数の上限数と同じ個数だけ指定することになります）")]
	List<UIWidget> m_breakthroughMarkers;
	
	/// <summary>
	/// Limit-break markers whose index is below this count are shown.
	/// </summary>
	int m_currentBreakthrough;
	int m_maxBreakthrough;

	[SerializeField]
	[HeaderAttribute("★ UI 3D")]
	[TooltipAttribute("選手の顔をうつすテクスチャを設定します。")]
	UITexture m_faceTexture;

	PlayerFace[] m_faces;

	[SerializeField]
	[TooltipAttribute("選手の顔表示で、選手のチームのユニフォームにするかどうかを設定します。")]
	bool m_showOriginalTeam;

    PlayerData m_playerData;

    public PlayerData Player
    {
        get {
            return m_playerData;
        }
    }
	
	public static string EmptyPlayerName
	{
		get { return TextDataManager.Change("COMMON_NO_DATA"); }
	}

	public static string UnknownPlayerName
	{
		get { return TextDataManager.Change("COMMON_NO_DATA"); }
	}

	[HeaderAttribute("★ パラメータ")]
	bool m_isPositive = true;

    public bool IsPositive
    {
        get { return m_isPositive; }
        // Dims to half alpha when not positive. It reaches every UIWidget under this object's
        // parent, so sibling widgets are dimmed too, and the object needs a parent.
        set
        {
            m_isPositive = value;
            float alpha = m_isPositive ? 1f : 0.5f;
            var widgets = transform.parent.GetComponentsInChildren<UIWidget>();
            for (int i = 0; i < widgets.Length; i++)
            {
                widgets[i].alpha = alpha;
            }
        }
    }

    bool _runLoading;

    public UILabel NameLabel
    {
        get { return m_nameLabel; }
        set { m_nameLabel = value; }
    }

    public bool IsNameEnabled
    {
		get { return NameLabel != null; }
	}

    /// <summary>
    /// Reads and writes go through the label; with no label assigned, reads give an empty string
    /// and writes are dropped.
    /// </summary>
    public string Name
	{
		get { return IsNameEnabled ? NameLabel.text : string.Empty ; }
		set { if (IsNameEnabled) NameLabel.text = value; }
	}


    public UILabel SeasonLabel
    {
        get { return m_seasonLabel; }
        set { m_seasonLabel = value; }
    }

    public bool IsSeasonEnabled
    {
        get { return SeasonLabel != null; }
    }

	public string Season
	{
		get { return IsSeasonEnabled ? SeasonLabel.text : string.Empty ; }
		// A null season is written as an empty string; with no label assigned the write is
		// dropped.
		set { if (IsSeasonEnabled) { if (string.IsNullOrEmpty(value)) { SeasonLabel.text = string.Empty; } else { SeasonLabel.text = value; } } }
	}

    public bool IsTeamLogoEnabled
    {
        get { return m_teamLogoSprite != null; }
    }

    /// <summary>
    /// Shows the logo of the given original team and hides the sprite, with a warning, when
    /// OriginalTeams has no entry for the id.
    /// </summary>
    void SetupTeamLogo(int originalTeamId)
    {
        if (IsTeamLogoEnabled)
        {
            var originalTeamData = OriginalTeams.Get(originalTeamId);
            bool isValid = originalTeamData != null;
            if (isValid)
            {
                m_teamLogoSprite.spriteName = originalTeamData.team_logo_id;
            }
            else
            {
                Debug.LogWarning("<color=yellow>PlayerWindow: オリジナルチームデータがないのでロゴを設定できない（" + gameObject + "; original_team_id=" + originalTeamId + "）</color>");
            }
            m_teamLogoSprite.gameObject.SetActive(isValid);
        }
    }

    public ParameterIntLabel CurrentLevel
    {
        get { return m_currentLevel; }
    }

    public int CurrentLevelValue
    {
        get { return CurrentLevel.Value; }
        set
        {
            if (IsCurrentLevelEnabled)
            {
                // The callback stores the value and then re-evaluates the level-max widget; with
                // countup the label invokes it, otherwise it runs immediately.
                UpdateLabelInternal(CurrentLevel, value, (from, to) =>
                {
                    CurrentLevel.Value = to;
                    RefreshLevel();
                });
            }
        }
    }

    public bool IsCurrentLevelEnabled
    {
        get
        {
            return CurrentLevel != null && CurrentLevel.IsWidgetEnabled;
        }
    }

    public ParameterIntLabel MaxLevel
    {
        get { return m_maxLevel; }
    }

    public int MaxLevelValue
    {
        get { return MaxLevel.Value; }
        set
        {
            if (IsMaxLevelEnabled)
            {
                UpdateLabelInternal(MaxLevel, value, (from, to) =>
                {
                    MaxLevel.Value = to;
                    RefreshLevel();
                });
            }
        }
    }

    public bool IsMaxLevelEnabled
    {
        get
        {
            return MaxLevel != null && MaxLevel.IsWidgetEnabled;
        }
    }

    public bool IsLevelMaxWidgetEnabled
    {
		get { return m_levelMaxWidget != null; }
	}

    /// <summary>
    /// Only a user-owned player decides whether the max-level widget shows; with master data or an
    /// empty slot the widget keeps its current active state.
    /// </summary>
    void RefreshLevel()
    {
        if (IsLevelMaxWidgetEnabled && m_userPlayer != null)
        {
			m_levelMaxWidget.gameObject.SetActive(PlayerDataUtility.IsLevelMax(m_userPlayer));
        }
    }

    public ParameterIntLabel CurrentExp
    {
        get { return m_currentExp; }
    }

    public int CurrentExpValue
    {
        get { return m_currentExp.Value; }
        set
        {
            if (IsCurrentExpEnabled)
            {
                UpdateLabelInternal(CurrentExp, value, (from, to) =>
                {
                    CurrentExp.Value = to;
                    RefreshExp();
                });
            }
        }
    }

    public bool IsCurrentExpEnabled
    {
        get
        {
            return CurrentExp != null && CurrentExp.IsWidgetEnabled;
        }
    }

    public ParameterIntLabel MaxExp
    {
        get { return m_maxExp; }
    }

    public int MaxExpValue
    {
        get { return MaxExp.Value; }
        set
        {
            if (IsMaxExpEnabled)
            {
                UpdateLabelInternal(MaxExp, value, (from, to) =>
                {
                    MaxExp.Value = to;
                    RefreshExp();
                });
            }
        }
    }

    public bool IsMaxExpEnabled
    {
        get
        {
            return MaxExp != null && MaxExp.IsWidgetEnabled;
        }
    }

    public bool IsExpGaugeEnabled
    {
		get { return m_expGaugeSprite != null; }
	}

    public float ExpProgress
    {
		get { return m_expProgress; }
		set
		{
			m_expProgress = value;
            RefreshExpGauge();
        }
    }

    void RefreshExp()
    {
        if (IsExpGaugeEnabled)
        {
            // The ratio is set only when both values are positive, e.g. 30 of 120 gives 0.25; a
            // zero or negative value on either side gives 0.
            ExpProgress = 0 < CurrentExpValue && 0 < MaxExpValue ? (float)CurrentExpValue / (float)MaxExpValue : 0f;
            RefreshExpGauge();
        }
    }

    /// <summary>
    /// Filled sprites use fillAmount directly. Other sprites are resized against their parent
    /// sprite, which must exist: width = (parent width - 4) * progress, clamped between the
    /// sprite's left plus right border and that usable width. With a parent of 204, progress 0.25
    /// and borders 6 and 6, the width is 50; progress 0 gives 12, so the sliced borders still fit.
    /// </summary>
    void RefreshExpGauge()
    {
        var sprite = m_expGaugeSprite;
        var progress = ExpProgress;

        if (sprite.type == UISprite.Type.Filled)
        {
            sprite.fillAmount = progress;
        }
        else
        {
			var parentSprite = sprite.transform.parent.GetComponent<UISprite>();
            var parentWidth = parentSprite.width - 4;
            var minWidth = (int)(sprite.border.x + sprite.border.z);
            var intProgress = (int)(parentWidth * progress);
            if (parentWidth < intProgress) { intProgress = parentWidth; }
            if (intProgress < minWidth) { intProgress = minWidth; }
            sprite.SetDimensions(intProgress, sprite.height);
		}
    }

    public ParameterIntLabel TotalPower
    {
        get { return m_totalPower; }
    }

    public int TotalPowerValue
    {
		get { return TotalPower.Value; }
		set
		{
			UpdateLabelInternal(TotalPower, value, (from, to) =>
			{
				TotalPower.Value = to;
				// Refreshes the label and, for a user-owned player only, recolors it by total
				// power.
				RefreshTotalPower();
			});
		}
    }

    public bool IsTotalPowerEnabled
    {
		get { return TotalPower != null && TotalPower.Label != null; }
    }

    public PlayerPositionSet PositionSet
    {
		get
		{
			// Looks up the first PlayerPositionSet among children, inactive ones included, and
			// caches it; when none exists, the search repeats on every access.
			if (m_positionSet == null)
			{
				PlayerPositionSet[] positionSets = GetComponentsInChildren<PlayerPositionSet>(true);
				if (0 < positionSets.Length) { m_positionSet = positionSets[0]; }
			}
			return m_positionSet;
		}
    }

	PlayerPositionSet m_positionSet;

    // 2013-07-08 すこしこなれないが、PlayerPositionSet を引っ張ってくる

    public void SetInTeamPosition(PositionId position, bool inBench = false)
    {
		// Does nothing when the window has no position set.
		if(PositionSet != null) { PositionSet.SetPositionInTeam (position, inBench); }
    }
	
	public int Rarity
	{
		get { return m_rarity; }
		set
		{
			m_rarity = value;
			RefreshRarityStars();
		}
	}
	
	public bool IsRarityEnabled
	{
		get { return m_rarityStars != null && 0 < m_rarityStars.Length; }
	}

	public int CurrentBreakthrough
	{
		get { return m_currentBreakthrough; }
		set { m_currentBreakthrough = value; RefreshBreakthroughMarkers(); }
	}

	public int MaxBreakthrough
	{
		get { return m_maxBreakthrough; }
		set { m_maxBreakthrough = value; RefreshBreakthroughMarkers(); }
	}

	void RefreshBreakthroughMarkers()
	{
		// Every marker sprite uses the max sprite once the user player has reached its limit-break
		// maximum; master data and empty slots use the normal sprite.
		string markerName = UserPlayer != null && PlayerDataUtility.IsMaxBreakthrough (UserPlayer) ? BreakthroughMarkerMaxSprite : BreakthroughMarketNormalSprite;

		for(int i = 0; i < m_breakthroughMarkers.Count; i++)
		{
			UIWidget widget = m_breakthroughMarkers [i];
			if (widget == null) { continue; }
			// Markers below the current step are shown and given a ping-pong alpha pulse between 1
			// and 0.95; the random delay of up to half a second keeps the markers from pulsing in
			// step. Null entries in the list are skipped.
			bool widgetActive = i < m_currentBreakthrough;
			widget.gameObject.SetActive(widgetActive);
			if(widgetActive) { TweenUtils.FadeTo (widget, new TweenInfoAdvanced<float>{ From = 1f, To = 0.95f, Duration = 0.2f, Delay = UnityEngine.Random.Range (0f, 0.5f), Style = UITweener.Style.PingPong });}

			// Only markers that are UISprites get their sprite name changed; other widgets only
			// toggle visibility.
			UISprite sprite = widget as UISprite;
			if (sprite != null)
			{
				sprite.spriteName = markerName;

			}
		}
	}

	public PlayerSkillIndicator[] SkillIndicators
	{
		get {
			// Cached on first access, inactive children included, so indicators added to the
			// hierarchy later are not picked up.
			if (m_cachedSkillIndicators == null)
			{
				m_cachedSkillIndicators = GetComponentsInChildren<PlayerSkillIndicator>(true);
			}

			return m_cachedSkillIndicators;
		}
	}
	
	PlayerSkillIndicator[] m_cachedSkillIndicators;

	/// <summary>
	/// A null array resets every indicator to empty. Otherwise id i goes to indicator i; ids beyond
	/// the indicator count are ignored, and indicators beyond the array length keep their previous
	/// skill.
	/// </summary>
	public void SetupSkills(int[] skillIds)
	{
		if (skillIds == null) {
			foreach (var si in SkillIndicators) {
				si.SetupToEmpty ();
			}
			return;
		}

		for (uint i = 0; i < skillIds.Length; i++)
		{
			SetupSkill(i, skillIds[i]);
		}
	}

	public void SetupSkill(uint index, int skillId)
	{
		if (SkillIndicators == null || SkillIndicators.Length <= index) { return; }

		PlayerSkillIndicator skillIndicator = SkillIndicators[index];
		if (skillIndicator == null) { return; }

		skillIndicator.Setup(Skills.Get(skillId));
	}


	public PlayerFace[] Faces
	{
		// Cached on first access like SkillIndicators, inactive children included.
		get { if(m_faces == null) { m_faces = GetComponentsInChildren<PlayerFace> (true); } return m_faces; }
	}

	public bool IsFaceTextureEnabled
	{
		get { return null != m_faceTexture; }
	}

	public bool IsOriginalTeam
	{
		get { return m_showOriginalTeam; }
	}

	/// <summary>
	/// With m_showOriginalTeam set, the face uses the player's own original team, which needs
	/// Player to be set; otherwise it uses the current user's team.
	/// </summary>
	public int PlayerTeamId
	{
		get {
			if (IsOriginalTeam) { return Player.original_team_id; }
			return GameStateManager.Instance.User.Value.original_team_id;
		}
	}

	/// <summary>
	/// Returns false and changes nothing when there is no face texture or it is inactive in the
	/// hierarchy. With no player, the texture is cleared and true is returned. Otherwise each
	/// PlayerFace child gets the player id and the loading coroutine is restarted.
	/// </summary>
	public bool SetupFace()
	{
		if (!IsFaceTextureEnabled) { return false; }

		if (!m_faceTexture.gameObject.activeInHierarchy)
		{
			Debug.Log("<color=yellow>PlayerWindow: GameObject がアクティブでないといけません（" + gameObject + "）</color>");
			return false;
		}

		if (m_playerData == null)
		{
			Debug.Log("<color=gray>PlayerWindow: 顔消し（" + gameObject + "）</color>");
			m_faceTexture.mainTexture = null;
			return true;
		}

		for (int i = 0; i < Faces.Length; i++) {
			Faces[i].Setup(m_playerData.player_id);
		}

		// The coroutine is started and stopped by method name, taken from the delegate, because
		// StopCoroutine(string) only stops coroutines started through the string overload; a load
		// still running for an earlier player is stopped before the new one starts.
		string coroutineName = ((Func<IEnumerator>)_TexEnumerator).Method.Name;
		if (_runLoading) {
			StopCoroutine(coroutineName);
			_runLoading = false;
		}
		StartCoroutine(coroutineName);

		return true;
	}

	void _Tex()
	{
		Texture texture = TextureManager.GetFaceTexture(m_playerData.player_id, PlayerTeamId, true, false, false, true, 256, 256, null, TextureManager.TextureType.Face);

		m_faceTexture.mainTexture = texture;
	}

	/// <summary>
	/// Polls every 0.1 seconds until the face texture is active, then loads a 256x256 face for the
	/// player and the team from PlayerTeamId, and assigns it one frame later. _runLoading stays
	/// true while this runs, so SetupFace knows to stop it.
	/// </summary>
	IEnumerator _TexEnumerator()
	{
		_runLoading = true;
		Debug.Log("PlayerWindow: _TexEnumerator Begin.（" + gameObject + "）");

		while (!m_faceTexture.gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds(0.1f);
		}

		Texture face = TextureManager.GetFaceTexture(m_playerData.player_id, PlayerTeamId, true, false, false, true, 256, 256, null, TextureManager.TextureType.Face);
        
		// ここでしばらく待たないと反映されない。
		yield return null;
		
		m_faceTexture.mainTexture = face;
        
		_runLoading = false;
		Debug.Log("PlayerWindow: _TexEnumerator End.（" + gameObject + "）");

		yield break;
	}

	// ★ データ

    /// <summary>
    /// 適当なプレイヤーマスタデータをもとに値のない UI を作る。
    /// </summary>
    public void Setup(PlayerData player)
    {
		if (player == null) { SetupToEmpty(); return; }

		// m_userPlayer is cleared so that rarity colors, marker sprites and the total-power color
		// come from master data alone. SetUnknown(false) runs first; the numeric labels are then
		// zeroed and each flagged unknown, because master data has no level, experience or power.
		// The logo uses the player's own original team.
		m_playerData = player;
		m_userPlayer = null;

		SetUnknown(false);

		RarityData rarityData = Rarities.Get (m_playerData.rarity_id);

		Name = PlayerNames.ChangeFromSamePlayerId (m_playerData.same_player_id);
		Season = m_playerData.season;
		CurrentLevelValue = 0;
		CurrentLevel.IsUnknown = true;
		MaxLevelValue = 0;
		MaxLevel.IsUnknown = true;
		CurrentExpValue = 0;
		CurrentExp.IsUnknown = true;
		MaxExpValue = 0;
		MaxExp.IsUnknown = true;
		Rarity = rarityData.rarity;
		TotalPowerValue = 0;
		TotalPower.IsUnknown = true;

		if(PositionSet != null) { PositionSet.Setup (m_playerData); }

		CurrentBreakthrough = rarityData.breakthrough_step;
		MaxBreakthrough = DefaultMaxBreakthroughCount;

		SetupSkills (PlayerDataUtility.GetSkillIdsArray (m_playerData));

 		SetupTeamLogo (m_playerData.original_team_id);
    }




	Network.UserPlayerData m_userPlayer;
	public Network.UserPlayerData UserPlayer { get { return m_userPlayer; } }

	public void Setup(Network.UserPlayerData userPlayer)
	{
		if (userPlayer == null) { SetupToEmpty(); return; }


		// m_userPlayer must be assigned before the setters below, because RefreshLevel,
		// RefreshTotalPower, RefreshRarityStars and RefreshBreakthroughMarkers read it.
		m_userPlayer = userPlayer;
		m_playerData = Players.Get(userPlayer.player_id);
        
		SetUnknown (false);

		// Required experience comes from the level table for the player's current level and
		// rarity; the max level and the limit-break step come from the rarity.
		PlayerLevelData levelData = PlayerLevels.Get (userPlayer.level, userPlayer.rarity_id);
		RarityData rarityData = Rarities.Get (userPlayer.rarity_id);

		Name = PlayerNames.ChangeFromSamePlayerId (m_playerData.same_player_id);
		Season = m_playerData.season;
		CurrentLevelValue = userPlayer.level;
		MaxLevelValue = rarityData.max_level;
		CurrentExpValue = userPlayer.exp;
		MaxExpValue = levelData.exp;
		Rarity = rarityData.rarity;

		TotalPowerValue = TeamUtility.TotalPower (userPlayer);

		if(PositionSet != null) { PositionSet.Setup (m_playerData); }

		CurrentBreakthrough = rarityData.breakthrough_step;
		MaxBreakthrough = DefaultMaxBreakthroughCount;
        
		SetupSkills (PlayerDataUtility.GetSkillIdsArray (m_userPlayer));

		SetupFace ();

		// ユーザーのデータを使用
		SetupTeamLogo (Singleton<GameStateManager>.Instance.User.Value.original_team_id);
    }

	public void SetupToEmpty()
	{
		// Clearing both players before SetupFace makes it clear the face texture; labels show
		// zeros rather than the unknown state.
		m_userPlayer = null;
		m_playerData = null;
        
		SetUnknown (false);

		Name = EmptyPlayerName;
		Season = string.Empty;
		CurrentLevelValue = 0;
		MaxLevelValue = 0;
		CurrentExpValue = 0;
		MaxExpValue = 0;
		Rarity = 0;
		TotalPowerValue = 0;
		if(PositionSet != null) { PositionSet.Setup(null); }

		CurrentBreakthrough = 0;
		MaxBreakthrough = 0;

		SetupFace ();
		
		SetupTeamLogo(0);
	}

	public void SetupToUnknown()
	{
		// Numeric values are not reset here: the labels keep their previous values and are only
		// flagged unknown.
		m_userPlayer = null;
		m_playerData = null;
        
		SetUnknown (true);

		Name = UnknownPlayerName;
		Season = string.Empty;
		Rarity = 0;
		if(PositionSet != null) { PositionSet.Setup(null); }

		CurrentBreakthrough = 0;
		MaxBreakthrough = 0;

		SetupFace ();
		
		SetupTeamLogo (0);
	}

	/// <summary>
	/// A positive duration makes the following label updates count up over that many seconds, and 0
	/// applies them at once. The setting stays in force for later setters until the next Change
	/// call.
	/// </summary>
	public void Change(Network.UserPlayerData player, float countupDuration = 0f)
	{
		m_countupDuration = countupDuration;
		m_enableCountup = 0f < countupDuration;

		Setup (player);
	}

	/// <summary>
	/// Only used once m_enableCountup is set, and only Change sets it.
	/// </summary>
	float m_countupDuration = 0.5f;
	bool m_enableCountup;

	/// <summary>
	/// Without countup, the callback runs at once with 0 as the from value.
	/// </summary>
	void UpdateLabelInternal(ParameterIntLabel label, int value, ParameterCountup.ChangeCurrentValueHandler onChange)
	{
		if(m_enableCountup)
		{
			label.SetValueToCountup(value, m_countupDuration, onChange);
		}
		else
		{
			onChange(0, value);
		}
	}

	/// <summary>
	/// Only labels whose widget is present are touched.
	/// </summary>
	public void SetUnknown(bool flag)
	{
		if(IsCurrentLevelEnabled) { CurrentLevel.IsUnknown = flag; }
		if(IsMaxLevelEnabled) { MaxLevel.IsUnknown = flag; }
		if(IsCurrentExpEnabled) { CurrentExp.IsUnknown = flag; }
		if(IsMaxExpEnabled) { MaxExp.IsUnknown = flag; }
		if(IsTotalPowerEnabled) { TotalPower.IsUnknown = flag; }
	}

	public void Refresh()
	{
		// Re-applies the current user player without countup; when m_userPlayer is null, including
		// after Setup(PlayerData), the window is emptied.
		Change (m_userPlayer, 0f);
	}

	void RefreshRarityStars()
	{
		// Star color comes from the user player when present, else from the master player; with
		// neither, colors keep their previous value and only visibility changes. With rarity 3 and
		// five stars, stars 0 to 2 are shown.
		for (int i = 0; i < m_rarityStars.Length; i++) {
			if (m_userPlayer != null) {
				m_rarityStars [i].color = PlayerDataUtility.GetPlayerRarityColor (m_userPlayer.player_id);
			}
			else if (m_playerData != null) {
				m_rarityStars [i].color = PlayerDataUtility.GetPlayerRarityColor (m_playerData.player_id);
			}

			m_rarityStars [i].gameObject.SetActive (i < m_rarity);
		}
	}

	void RefreshTotalPower() {
        if (IsTotalPowerEnabled) {
            TotalPower.Refresh();
            if ( UserPlayer != null ) {
                TotalPower.Label.color = PlayerDataUtility.GetColorOfTotalPower( this.UserPlayer );
            }
        }
	}
}
