/*
 * Shows the list of everything a gacha gave and a detail panel for a selected player. Setup fills
 * the list with UserGetTargets, a selection callback and Back, then opens it under the selected
 * gacha's name key. Selecting an entry builds a player record from master data at the obtained
 * level, initialises the detail panel and slides it in. Back closes the detail panel once it is
 * built, or otherwise fades out to the gacha view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Network;
using System.Linq;
using DataBase;

public class GachaResultView : MatchViewBase
{
	#region SerializeFields

	//リストスクロール
	[SerializeField] private DraftResultList result;
	[SerializeField] private UIPanel panel;
	[SerializeField] GameObject listParent;
	[SerializeField] GameObject background;
	[SerializeField] GameObject detailPrefab;

	//詳細
    [SerializeField] private PlayerDetail detail;

	#endregion

	#region Variables
	/// <summary>
	/// Created on the first detail view and reused afterwards.
	/// </summary>
	private TweenPosition detailTween;
	#endregion

	#region Properties

    public List<UserGetTargetData> UserGetTargets
    {
        get
        {
            return scene.UserGetTargets ??
                    new List<UserGetTargetData>();
        }
    }

	#endregion

	#region Public Methods

	public override IEnumerator Setup()
	{
		GrandMenuManager.Instance.SetAllActive(false);

		detail.gameObject.SetActive (false);

        result.SetupData(UserGetTargets, ShowPlayerDatail, Back);

		yield return 0;

		result.Open (scene.SelectGacha.name_key, true);
		yield return 0;
	}

	void ShowPlayerDatail (int _index)
	{
		var p = Players.Get (UserGetTargets[_index].player_id);

        // Without a serialized panel, one is instantiated from the prefab under this view.
        if (detail == null)
        {
            var obj = Instantiate(detailPrefab) as GameObject;
            obj.transform.parent = gameObject.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);
            detail = obj.GetComponent<PlayerDetail>();
        }

		if (detail != null) 
		{
			detail.gameObject.SetActive (true);
            // The new-player icon is shown when the player was not among the previously owned
            // players.
            detail.NewIconActive = !Singleton<GameStateManager>.Instance.UserPlayers.PrevValue.Any(n => n.player_id == p.player_id);

			if (detailTween == null) 
			{
				detailTween = detail.gameObject.AddComponent<TweenPosition> ();
				detailTween.from = new Vector3 (0,190,0);
				detailTween.enabled = false;

                // The panel slides in from the right edge of the list panel to x 0.
                detailTween.from    = new Vector3 (panel.GetViewSize ().x, 0, 0);
				detailTween.to      = new Vector3 (0, transform.localPosition.y, 0);
				{
					detailTween.duration  = 0.35f;
					detailTween.style     = UITweener.Style.Once;
				}

				// Snaps to the end position when the tween completes.
				detailTween.onFinished.Add (new EventDelegate (()=>
				{
					//終了時に位置調整
					var t = detailTween.gameObject.transform;
					t.localPosition = detailTween.to;
				}));
			}

            // The menu is shown while the detail panel is open and hidden again when it closes.
            GrandMenuManager.Instance.SetAllActive(true);

			listParent.SetActive (false);
			background.SetActive (false);

			//クローズアニメーション用意
			detailTween.ResetToBeginning ();

			// The record uses the master data at the level obtained, with experience starting at
			// zero.
			var userData = new UserPlayerData ();
			userData.CopyFrom (p);
			userData.level = UserGetTargets [_index].level;	
            userData.exp   = 0;

			StartCoroutine (SetupDetail (userData));
		}
    }

	IEnumerator SetupDetail (UserPlayerData _userPlayerData)
	{
		// The slide starts only after the panel is initialised.
		yield return StartCoroutine (detail.Init ((int)panel.GetViewSize().x, null, _userPlayerData, true, true));
		yield return 0;

		detailTween.PlayForward();
	}

	public override void Back ()
	{
		if (detail != null && detail.gameObject.activeSelf)
		{
			// Back is ignored until the detail panel has finished building.
			if (!detail.IsCreateEnd) {return;}

			detail.Reset();
			//詳細画面終了														  
			FadeManager.Instance.FadeOut (0.3f, () => 
			{
                detail.gameObject.SetActive (false);
                
				listParent.SetActive (true);
				background.SetActive (true);

                GrandMenuManager.Instance.SetAllActive(false);
                FadeManager.Instance.FadeIn (0.3f);
			});
		}
		else
		{
			FadeManager.Instance.FadeOut (0.3f, () => 
			{
                GrandMenuManager.Instance.SetAllActive(true);
				scene.PrevView<GachaView>();	

				// Run on the scene so the fade-in still happens after this view is deactivated.
				scene.StartCoroutine(BackFadeIn());
			});
        }
    }

	public IEnumerator BackFadeIn()
	{
		while (this.gameObject.activeSelf) 
		{
			yield return 0;
		}

		FadeManager.Instance.FadeIn (0.3f);
	}
    #endregion
}
