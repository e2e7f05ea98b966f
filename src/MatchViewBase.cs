using System.Collections;
using UnityEngine;

/// <summary>
/// Base for the screens of the special match scene; the scene runs Setup as a coroutine and
/// forwards back actions to Back.
/// </summary>
public abstract class MatchViewBase : MonoBehaviour
{
	/// <summary>
	/// シーン.
	/// </summary>
	public SpecialMatchScene scene { get; set; }
	/// <summary>
	/// Setup this instance.
	/// </summary>
	public abstract IEnumerator Setup();
	/// <summary>
	/// 戻る動作の取得
	/// </summary>
	public abstract void Back();
}
