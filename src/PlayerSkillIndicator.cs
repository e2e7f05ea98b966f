/*
 * Displays one SkillData as a name label and a counting-up level label, plus a level-max marker
 * and an optional group shown while the skill is below max level. Setup resolves the name from the
 * skill id and routes name and level through helpers that skip any label not wired in the
 * inspector. A null skill takes the empty path, which marks both labels unknown. After every level
 * change, the max marker and the group are recomputed from PlayerDataUtility.IsLevelMax on the
 * stored skill.
 */
using UnityEngine;

/// <summary>
///     選手のスキルを表示するクラスです。
/// </summary>
public class PlayerSkillIndicator : MonoBehaviour {

	/// <summary>
	/// Null until Setup receives a skill, and null again after SetupToEmpty; the max checks receive
	/// it as is.
	/// </summary>
	private DataBase.SkillData	m_skill;

	[SerializeField]
	private ParameterStringLabel	m_skillName;

	[SerializeField]
	private ParameterIntLabel		m_skillLevel;


	[SerializeField]
	private GameObject	m_afterGroup;

	/// <summary>
	/// Requested visibility only; the group is active only if this is true and the skill is not at
	/// max level.
	/// </summary>
	[SerializeField]
	private bool		m_afterGroupVisible;


	[SerializeField]
	private GameObject	m_levelMaxObject;



	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキルデータを取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public DataBase.SkillData Skill {
		get { return m_skill; }
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキル名を表す <see cref="ParameterStringLabel"/> を取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public ParameterStringLabel SkillName {
		get { return m_skillName; }
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキル名を表す <see cref="ParameterStringLabel"/> が有効な値であるかを取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public bool IsSkillNameEnabled {
		get {
			// Both the wrapper and its Label must be assigned; otherwise every accessor below
			// falls back to null, 0 or doing nothing.
			return ( SkillName != null && SkillName.Label != null );
		}
	}


	/// ----------------------------------------------------------------------------
		/// <summary>
		///     スキルレベルを表す <see cref="ParameterIntLabel"/> を取得します。
		/// </summary>
		/// ----------------------------------------------------------------------------
		public ParameterIntLabel SkillLevel {
		get { return m_skillLevel; }
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキルレベルを表す <see cref="ParameterIntLabel"/> が有効な値であるかを取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public bool IsSkillLevelEnabled {
		get {
			return ( SkillLevel != null && SkillLevel.Label != null );
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキルをアップする予定であるためのオブジェクトが
	///     アクティブであるかを取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public bool IsAfterGroupVisible {
		get { return m_afterGroupVisible; }
		set {
			m_afterGroupVisible = value;
			// Applied at once, so toggling from code updates the group without another Setup.
			RefreshAfterGroup();
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキル名を表す <see cref="UILabel"/> を取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public UILabel SkillNameLabel {
		get { return ( IsSkillNameEnabled ) ? SkillName.Label : null; }
		set {
			// Because the check needs an existing Label, this setter can replace a label but
			// cannot assign the first one.
			if ( IsSkillNameEnabled ) {
				SkillName.Label = value;
			}
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     現在表示しているスキル名を取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public string SkillNameText {
		get { return ( IsSkillNameEnabled ) ? SkillName.Value : null; }
		set {
			if ( IsSkillNameEnabled ) {
				SkillName.Value = value;
			}
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキルレベルを表す <see cref="UILabel"/> を取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public UILabel SkillLevelLabel {
		get { return ( IsSkillLevelEnabled ) ? SkillLevel.Label : null; }
		set {
			if ( IsSkillLevelEnabled ) {
				SkillLevel.Label = value;
			}
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     現在表示しているスキルレベルの値を取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public int SkillLevelValue {
		get { return ( IsSkillLevelEnabled ) ? SkillLevel.Value : 0; }
		set {
			if ( IsSkillLevelEnabled ) {
				SkillLevel.Value = value;
			}
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     Mono の Awake メッセージです。
	/// </summary>
	/// ----------------------------------------------------------------------------
	private void Awake()
	{
		// Applies the inspector value before any Setup, while Skill is still null.
		RefreshAfterGroup();
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     指定したスキルの情報でセットアップします。
	/// </summary>
	/// <param name="skill">
	///     セットアップを行うスキルを表す <see cref="DataBase.SkillData"/>
	///     のインスタンス。
	/// </param>
	/// ----------------------------------------------------------------------------
	public void Setup( DataBase.SkillData skill )
	{
		if ( skill == null ) {
			SetupToEmpty();
			return;
		}

		m_skill = skill;

		// The displayed name comes from SkillNames looked up by skill_id; a null lookup result
		// marks the name unknown.
		SetupSkillName( DataBase.SkillNames.Change( m_skill.skill_id ) );
		SetupSkillLevel( m_skill.level );
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     値無しでセットアップを行います。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public void SetupToEmpty()
	{
		m_skill = null;

		SetupSkillName( null );
		// Level 0 falls into the unknown case in SetupSkillLevel.
		SetupSkillLevel( 0 );
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキル名の値を指定してセットアップをを行います。
	/// </summary>
	/// <param name="name">
	///     スキル名に表示する値。
	/// </param>
	/// ----------------------------------------------------------------------------
	private void SetupSkillName( string name )
	{
		if ( IsSkillNameEnabled ) {
			SkillName.IsUnknown = ( name == null );
			SkillName.Value = name;
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキルレベルの値を指定してセットアップを行います。
	/// </summary>
	/// <param name="level">
	///     スキルレベルに表示する値。
	/// </param>
	/// ----------------------------------------------------------------------------
	private void SetupSkillLevel( int level )
	{
		if ( IsSkillLevelEnabled ) {
			// Any level of 0 or less shows as unknown, for example 0 or -1; levels of 1 and above
			// display normally.
			SkillLevel.IsUnknown = ( level <= 0 );
			// The label counts up to the level, with 0.2f passed as the count-up argument, instead
			// of being set directly.
			SkillLevel.SetValueToCountup( level, 0.2f );
		}


		// Runs even when no level label is wired, so the markers stay in step with the stored
		// skill.
		RefreshMaxIndicator();
		RefreshAfterGroup();
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキルレベルがアップすることを示すための
	///     表示を更新します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	private void RefreshAfterGroup()
	{
		if( m_afterGroup != null )
		{
			// Hidden at max level even when IsAfterGroupVisible is true.
			m_afterGroup.SetActive( ( !PlayerDataUtility.IsLevelMax( this.Skill ) && IsAfterGroupVisible ) );
		}
	}



	/// ----------------------------------------------------------------------------
	/// <summary>
	///     スキルレベルがMaxであることを示すための
	///     表示を更新します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	private void RefreshMaxIndicator()
	{
		if( m_levelMaxObject != null )
		{
			m_levelMaxObject.SetActive( PlayerDataUtility.IsLevelMax( this.Skill ) );
		}
	}

}
