using UnityEngine;
using System.Collections;

/// <summary>
/// ランキング画面のサブビューの基底クラス。
/// </summary>
public abstract class RaidRankingSubView : MonoBehaviour
{
	/// <summary>
	/// 親View
	/// </summary>
	[SerializeField]
	protected RaidRankingView m_parentView;

	/// <summary>
	/// ビジー
	/// </summary>
	public bool IsBusy { get; protected set; }

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="raidGroupId"></param>
	public abstract IEnumerator Setup(int raidGroupId);
}
