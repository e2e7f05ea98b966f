using UnityEngine;

/// <summary>
/// Stadium score board: the two team scores and the game clock, each drawn with NumberAccess
/// digits as CAttackTimeAccess draws the shot clocks.
/// </summary>
public class CGroupNumberAccess : MonoBehaviour
{
	#region メンバ変数

	//得点テーブル
	public NumberAccess[] Access_Agroup;
	public NumberAccess[] Access_Bgroup;

	//時間テーブル
	public NumberAccess[] Access_Timer_Minute;
	public NumberAccess[] Access_Timer_Second;

	#endregion メンバ変数

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Start()
	{
		InitAccess(Access_Agroup);
		InitAccess(Access_Bgroup);
		InitAccess(Access_Timer_Minute);
		InitAccess(Access_Timer_Second);
	}

	/// <summary>
	/// AGROUP and BGROUP show in_number as a score; TIMER shows in_time (seconds) as minutes and
	/// two-digit seconds, so 125.7 shows 2:05.
	/// </summary>
	public void changeScoreTime(ESCORETIME_TYPE in_eStType, int in_number, float in_time)
	{
		switch (in_eStType)
		{
			case ESCORETIME_TYPE.AGROUP:
				ChangeNumber(Access_Agroup, in_number, false);
				break;
			case ESCORETIME_TYPE.BGROUP:
				ChangeNumber(Access_Bgroup, in_number, false);
				break;
			case ESCORETIME_TYPE.TIMER:
				int seconds = (in_time > 0f) ? (int)in_time : 0;
				ChangeNumber(Access_Timer_Minute, seconds / 60, false);
				ChangeNumber(Access_Timer_Second, seconds % 60, true);
				break;
		}
	}

	private void InitAccess(NumberAccess[] in_access)
	{
		if (in_access == null)
		{
			return;
		}
		for (int i = 0; i < in_access.Length; i++)
		{
			in_access[i].init();
		}
	}

	private void ChangeNumber(NumberAccess[] in_access, int in_number, bool in_keepTens)
	{
		if (in_access == null)
		{
			return;
		}
		for (int i = 0; i < in_access.Length; i++)
		{
			in_access[i].changeShotClock(in_number, 10, in_keepTens);
		}
	}
}
