/*
 * Static helpers that drive Unity Animator components for players, the ball and a stadium goal.
 * The GameObject-based helpers use the first Animator that GetComponentInChildren finds on the
 * object or its children, then play, crossfade, freeze, change speed, toggle root motion or enable
 * it. The array variants call the single-object version for each element in order. The
 * Animator-based helpers skip a null Animator or an object whose own active flag is off. They then
 * turn a category number into a trigger name through one of two dictionaries and set that trigger
 * along with the "Motion_Number" integer. Before a player trigger is set, ResetCharacterAnimation
 * clears every mapped trigger and zeroes Motion_Number, so a trigger queued earlier cannot fire as
 * well.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationControll
{
	// アニメーションのトリガーのリスト
	private static Dictionary<int, string> mTriggerList = new Dictionary<int, string>
	{
		{ 6,		"dribble" },
		{ 7,		"shoot" },
		{ 1,		"idle" },
		{ 3,		"run" },
		{ 4,		"pass" },
		{ 5,		"receive" },
		{ 2,		"walk" },
		{ 8,		"defense" },
		{ 9,		"pose" },
		{ 10,		"rebound" },
		{ 11,		"block" },
		{ 12,		"steal" },
	
	};

	// ボールアニメーションのトリガーのリスト
	private static Dictionary<int, string> mBallTriggerList = new Dictionary<int, string>
	{
		{	1,	"idle"	},
		{	6,	"dribble"	},
		{	7,	"shoot"	},
	};

	// ゴールのアニメーション番号 (ChangeStadiumGoalAnimation の playNum)
	public static class Goal
	{
		/// <summary>
		/// Passed as i_iAnimationNum to ChangeStadiumGoalAnimation, which writes it to the
		/// "playNum" parameter.
		/// </summary>
		public const int GOAL = 1;
	}

	/// <summary>
	/// アニメーションのコントローラーをセットする
	/// </summary>
	/// <param name="_obj">対象のオブジェクト</param>
	/// <param name="_path">コントローラーのファイルまでのパス</param>
	public static void SetAnimationController(GameObject _obj, string _path)
	{
		Animator	animator = _obj.GetComponentInChildren<Animator>();
		// If nothing loads at _path, or the loaded asset is not a RuntimeAnimatorController, the
		// as-cast yields null and that null is assigned.
		animator.runtimeAnimatorController = Resources.Load(_path) as RuntimeAnimatorController;
	}

	/////　アニメーション制御系のメソッドここから　//////
	/// <summary>
	/// アニメーションを再生する
	/// </summary>
	/// <param name="_obj">対象のオブジェクト</param>
	/// <param name="_name">アニメーションのステート名</param>
	/// <param name="_time">再生するアニメーションの時間</param>
	/// <param name="_layer">使用するアニメーションのレイヤー</param>
	/// <param name="_mode">アニメーションを再生するときのモード</param>
	public static void ChangeAnimAll(GameObject[] _obj, string _name, float _time = float.NegativeInfinity , int _layer = -1, ANI_PLAY_MODE _mode = ANI_PLAY_MODE.PLAY)
	{
		for(int i = 0; i < _obj.Length; i++)
		{
			ChangeAnim(_obj[i],_name,_time,_layer,_mode);
		}
	}

	/// <summary>
	/// The defaults for _time and _layer are the same sentinel values that Animator.Play itself
	/// uses as defaults.
	/// </summary>
	public static void ChangeAnim(GameObject _obj, string _name, float _time = float.NegativeInfinity , int _layer = -1, ANI_PLAY_MODE _mode = ANI_PLAY_MODE.PLAY)
	{
		Animator	animator = _obj.GetComponentInChildren<Animator>();
		switch(_mode)
		{
			case ANI_PLAY_MODE.PLAY:
				animator.Play(_name,_layer,_time);
				break;
			case ANI_PLAY_MODE.CROSSFADE:
				// CrossFade ignores _time and _layer and always uses 1.0 as a normalized
				// transition duration, which is one full length of the current state. Any other
				// _mode value does nothing.
				animator.CrossFade(_name,1.0f);
				break;
		}
	}

	/// <summary>
	/// 指定したオブジェクトのアニメーションを停止させる
	/// </summary>
	/// <remarks>
	/// アニメーションの再生速度を０にすることで、すべてのレイヤーのアニメーションを停止させる。</br>
	/// 停止させたアニメーションを再生させたい場合は、改めてChangeAnimメソッドを呼んで、アニメーションを指定する必要がある。
	/// </remarks>
	/// <param name="_obj">対象のオブジェクト</param>
	public static void StopAnimAll(GameObject[] _obj)
	{
		for(int i = 0; i < _obj.Length; i++)
		{
			StopAnim(_obj[i]);
		}
	}

	public static void StopAnim(GameObject _obj)
	{
		Animator	animator = _obj.GetComponentInChildren<Animator>();
		// Objects with no Animator are skipped silently here.
		if(animator == null)
		{
			return;
		}
		// Speed 0 freezes every layer. ChangeAnim does not touch speed, so only ChangeAnimSpeed
		// sets it back to a nonzero value.
		animator.speed = 0.0f;
	}

	/// <summary>
	/// アニメーションの再生速度を変更する
	/// </summary>
	/// <param name="_obj">対象のオブジェクト</param>
	/// <param name="_speed">再生速度</param>
	public static void ChangeAnimSpeedAll(GameObject[] _obj, float _speed)
	{
		for(int i = 0; i < _obj.Length; i++)
		{
			ChangeAnimSpeed(_obj[i],_speed);
		}
	}

	public static void ChangeAnimSpeed(GameObject _obj, float _speed)
	{
		Animator	animator = _obj.GetComponentInChildren<Animator>();
		animator.speed = _speed;
	}

	/// <summary>
	/// 指定したオブジェクトのRoot Motionの状態を変更する
	/// </summary>
	/// <param name="_obj">対象のオブジェクト</param>
	/// <param name="_flg">Root Motion off=false on=true</param>
	public static void SetRootMotion(GameObject _obj, bool _flg)
	{
		Animator	animator = _obj.GetComponentInChildren<Animator>();
		animator.applyRootMotion = _flg;
	}


	/// <summary>
	/// 指定したオブジェクトのアニメーションのアクティブ状態を変更する
	/// </summary>
	/// <param name="_obj">対象のオブジェクト</param>
	/// <param name="_flg">アクティブ状態</param>
	public static void SetEnabled(GameObject _obj, bool _flg)
	{
		Animator	animator = _obj.GetComponentInChildren<Animator>();
		animator.enabled = _flg;
	}


	/////　アニメーション制御系のメソッドここまで　//////

	/// <summary>
	/// アニメーションを変更するメソッド
	/// </summary>
	/// <param name="animator">選手のメッシュの子供にアサインされたAnimatorを渡す</param>
	/// <param name="i_iCategoryNum">モーションのカテゴリ番号</param> 
	/// <param name="i_iAnimationNum">モーション番号</param> 
	public static void ChangeAnimation(Animator animator, int i_iCategoryNum, int i_iAnimationNum)
	{
		if (animator == null)
		{
			return;
		}

		// activeSelf reads only the object's own flag. An object whose parent is inactive still
		// passes this check.
		if (animator.gameObject.activeSelf == false)
		{ 
			return; 
		}

		// Runs even when the category turns out to be unknown, so an unknown or 0 category still
		// clears the old triggers.
		ResetCharacterAnimation(animator);

		// アニメーションする
		if (mTriggerList.ContainsKey(i_iCategoryNum)) 
		{
			// Example: category 4 with motion 2 sets trigger "pass" and Motion_Number 2. Category
			// 13 logs a warning, and category 0 does neither.
			animator.SetTrigger(mTriggerList[i_iCategoryNum]);
			animator.SetInteger("Motion_Number", i_iAnimationNum);
		}
		else if (i_iCategoryNum != 0) 
		{
			Debug.LogWarning("Not Exist TriggerList CategoryNum : " + i_iCategoryNum);
		}
	}

	/// <summary>
	/// ステージギミック用アニメーションを変更するメソッド
	/// </summary>
	/// <param name="animator">アニメーターをアサインされたゴールのオブジェクト</param>
	/// <param name="i_iAnimationNum">アニメーションナンバー</param>
	public static void ChangeStadiumGoalAnimation(Animator animator, int i_iAnimationNum)
	{
		if (animator == null)
		{
			return;
		}
		
		if (animator.gameObject.activeSelf == false)
		{
			return; 
		}
		
		// アニメーションする
		animator.SetTrigger("play");
		// The trigger and the number are set together, so the controller reads playNum, for
		// example Goal.GOAL, when "play" fires.
		animator.SetInteger("playNum", i_iAnimationNum);
	}



	/// <summary>
	/// アニメーションを待機モーションへ遷移させるメソッド
	/// </summary>
	/// <param name="animator">選手のメッシュの子供にアサインされたAnimatorを渡す</param>
	public static void ResetAnimation(Animator animator)
	{
		
		if (animator == null)
		{
			return;
		}
		// The controller's mapped triggers are cleared before "reset" is set, so only "reset"
		// stays pending.
		if (animator.gameObject.activeSelf == false)
		{ 
			return; 
		}

		// 該当のトリガーを初期化(リセット)する
		ResetCharacterAnimation(animator);

		// アニメーションをリセットする
		animator.SetTrigger("reset");
	}


	/// <summary>
	/// ボールのアニメーションを待機モーションへ遷移させるメソッド
	/// </summary>
	/// <param name="animator">ボールのオブジェクトにアサインされたAnimatorを渡す</param>
	public static void ResetBallAnimation(Animator animator) 
	{
		if (animator == null)
		{
			return;
		}

		// Unlike ResetAnimation, this sets "reset" without clearing the ball's other triggers
		// first.
		if (animator.gameObject.activeSelf == false)
		{ 
			return; 
		}

		// アニメーションをリセットする
		animator.SetTrigger("reset");
	}
	
	
	/// <summary>
	/// ボールアニメーションを変更するメソッド
	/// </summary>
	/// <param name="animator">ボールのオブジェクトにアサインされたAnimatorを渡す</param>
	/// <param name="i_iCategoryNum">モーションのカテゴリ番号</param> 
	/// <param name="i_iAnimationNum">モーション番号</param> 
	public static bool ChangeBallAnimation(Animator animator, int i_iCategoryNum, int i_iAnimationNum)
	{
		if (animator == null)
		{
			return false;
		}

		if (animator.gameObject.activeSelf == false)
		{
			return false;
		}

		// アニメーションする
		if (mBallTriggerList.ContainsKey(i_iCategoryNum)) 
		{
            // The Animator is re-enabled in case SetEnabled(false) turned it off. The method
            // returns true only on this path. An unknown category, such as 4 ("pass"), changes
            // nothing and returns false.
            animator.enabled = true;
			animator.SetTrigger(mBallTriggerList[i_iCategoryNum]);
			animator.SetInteger("Motion_Number", i_iAnimationNum);
            return true;
		}
        else
        {
            return false;
        }
	}
	
	/// <summary>
	/// 選手の各アニメーションのトリガーを初期化する
	/// </summary>
	private static void ResetCharacterAnimation(Animator animator)
	{
		// 設定されているトリガーを初期化する
		for (int i = 0; i < 20; ++i) 
		{
			// Keys 0 to 19 cover every current key, 1 to 12.
			if (mTriggerList.ContainsKey(i)) 
			{
				if (animator.GetBool(mTriggerList[i])) 
				{
					// Only a trigger that reads as set is written back to false.
					animator.SetBool(mTriggerList[i], false);
				}
			}
		}
		// Zeroing Motion_Number keeps the previous motion number from carrying over into the next
		// trigger.
		animator.SetInteger("Motion_Number", 0);
	}
}
