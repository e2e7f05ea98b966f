/*
 * Scrolls an alert text endlessly to the left using two copies of the same label placed end to
 * end. Each copy is moved by its own coroutine at 50 units per second.
 */
using System.Collections;
using UnityEngine;
using DataBase;

public class RaidMarquee : MonoBehaviour
{
	[SerializeField]
	private UILabel baseLabel;
	[SerializeField]
	private UILabel suffixLabel;
	[SerializeField]
	private UISprite background;

	private IEnumerator baseCoroutine;
	private IEnumerator suffixCoroutine;
	private readonly float speed = 50;
	private readonly int space = 4;

	/// <summary>
	/// 有効・無効の切替
	/// </summary>
	/// <param name="flg">表示フラグ</param>
	public void SetEnabled(bool flg)
	{
		// Activated first because coroutines cannot be started on an inactive object. The final
		// SetActive then applies the requested visibility.
		gameObject.SetActive(true);

		if (baseCoroutine == null || suffixCoroutine == null)
		{
			Setup();
		}

		StopCoroutine(baseCoroutine);
		StopCoroutine(suffixCoroutine);

		if (flg)
		{
			StartCoroutine(baseCoroutine); 
			StartCoroutine(suffixCoroutine);
		}

		gameObject.SetActive(flg);
	}

	/// <summary>
	/// 再生オブジェクトの作成
	/// </summary>
	public void Setup()
	{
		const string message = "RAID_BOSS_ALERT";
		var text = TextResources.Change(message);
		var sp = " ";

		// Appends the text plus four spaces until the label is at least as wide as the background,
		// so one copy spans the whole strip.
		while (baseLabel.width < background.width)
		{
			baseLabel.text += text;
			for (int i = 0; i < space; i++)
				baseLabel.text += sp;
		}

		suffixLabel.text = baseLabel.text;
		baseLabel.pivot = UIWidget.Pivot.Center;
		suffixLabel.pivot = UIWidget.Pivot.Center;
		baseLabel.transform.localPosition = Vector3.zero;
		suffixLabel.transform.localPosition = Vector3.right * baseLabel.width;

		baseCoroutine = Move(baseLabel);
		suffixCoroutine = Move(suffixLabel);
	}

	IEnumerator Move(UILabel _target)
	{
		while(true)
		{
			_target.transform.localPosition += Vector3.left * (speed * Time.deltaTime);
			// Once a copy is fully past the left edge, it is moved to just after the other copy,
			// keeping the two in a continuous loop.
			if (_target.transform.localPosition.x < -_target.width)
			{
				var chaseTarget = _target == baseLabel ? suffixLabel : baseLabel;
				_target.transform.localPosition = chaseTarget.transform.localPosition + Vector3.right * chaseTarget.width;
			}
			yield return 0;
		}
	}
}
