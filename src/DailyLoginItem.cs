/*
 * Shows one day of the monthly login calendar. Initial finds the bonus record for its day in the
 * month set on the parent DailyLoginBonus, picks an icon, and greys out days before today. The
 * parent then calls StartGetItemAnimation on today's item, which plays the stamp tween.
 * TweenFinished greys the item and raises IsFinishAnimation, which the parent polls before it
 * continues.
 */
using UnityEngine;
using System;
using DataBase;

/// <summary>
/// ログインごめ1日のアイテム
/// </summary>


public class DailyLoginItem : MonoBehaviour {
    [HeaderAttribute("--- 何番目の褒賞かの番号 ---")]
    [SerializeField]
    UILabel dailyNumber;

    [HeaderAttribute("--- アイテムを囲むフレーム ---")]
    [SerializeField]
    UISprite frameSprite;

    [HeaderAttribute("--- 褒賞アイテム ---")]
    [SerializeField]
    UITexture itemSprite;

    [HeaderAttribute("--- ゲットスプライト ---")]
    [SerializeField]
    GameObject getSprite;

    DailyLoginBonus loginBonus;

    public bool IsFinishAnimation { get { return mIsFinishAnimation; } }

    bool mIsFinishAnimation = false;

    DailyLoginBonusData data;

    public void Initial(int index)
    {
        // From here on, index is the 1-based day number that is shown and matched against record
        // days.
        index += 1;//0が１回目なんでけしかけるん
        mIsFinishAnimation = false;
        dailyNumber.text = index.ToString();
        // The parent must already hold iYear and iMonth when this runs.
        loginBonus = GetComponentInParent<DailyLoginBonus>();

        int year = loginBonus.iYear;
        int month = loginBonus.iMonth;
        DateTime day = new DateTime(year, month, DateTime.DaysInMonth(year, month));

        //このmtp的にmainのとか取ってくるかもしれんし、これ管理するのは本当は別にすべきなんかもしれない
        //が、直感的にはここにいるのが可読も含めて一番わかりやすい

        uint count = (uint)DailyLoginBonuses.Count;
        // Linear search by record id from 1 to Count for this day. If no record matches, data
        // stays at the last record read.
        for (int i = 0; i < count; ++i)
        {
            data = DailyLoginBonuses.Get(i + 1);
            if (data.year == year && data.month == month && data.day == index)
            {
                break;
            }
        }

        int[] itemids = new int[]
        {
            data.item_id1,
            data.item_id2,
            data.item_id3,
            data.item_id4
        };

        int[] playerids = new int[]
        {
            data.player_id1,
            data.player_id2,
            data.player_id3,
            data.player_id4
        };

        int[] itemnums = new int[]
        {
            data.cnt1,
            data.cnt2,
            data.cnt3,
            data.cnt4
        };


        for (int i = 0; i < itemids.Length; ++i)
        {
            //なんか空白が混じってて回せない時のフォロー
            if (itemids[i] != 0)
            {
                //最初に見つかったやつでいいってことか
                ItemUtility.UpdateItemIcon(itemSprite, Items.Get(itemids[i]).icon);
                break;
            }
        }

        // A player slot replaces the item icon set above with the generic player icon, so any
        // player reward takes precedence over items.
        for (int i = 0; i < playerids.Length; ++i)
        {
            if (playerids[i] != 0)
            {
                //プレイヤーは最初に見つかったやつでええんか
                ItemUtility.UpdateItemIcon(itemSprite, "item_icon00_player_2");
                break;
            }
        }

        //受け取り済みのアイテムはグレーにしとく

        int nDay = DailyLoginBonuses.Get(GameStateManager.Instance.DailyLoginBonusId).day;

        // Days before today get the stamp and a grey tint, while today and later days stay white.
        // For example, with today as day 5, days 1 to 4 are grey. The white branch leaves the
        // frame colour untouched.
        if (index < nDay)
        {
            getSprite.SetActive(true);
            itemSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            frameSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            dailyNumber.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        }
        else
        {
            getSprite.SetActive(false);
            itemSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            dailyNumber.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        //ビッグボーナス

        if (data.special_flg == 1)
        {
            //ここでデカボーナス処理
            gameObject.transform.localPosition = new Vector3(320, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            // Special days move to x 320, grow to 1.3 scale and get an orange frame. This runs
            // after the tint, so a past special day keeps its grey item and number but shows an
            // orange frame.
            gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
            frameSprite.color = new Color(1.0f, 175.0f / 255.0f, 0, 1.0f);
        }
    }


    public void StartGetItemAnimation()
    {
        // Sets the bonus id in the game state to 0 as soon as the stamp starts, so later reads of
        // it get 0. The parent keeps its own copy in dailyId.
        GameStateManager.Instance.DailyLoginBonusId = 0;
        getSprite.SetActive(true);
        TweenScale tp = getSprite.GetComponent<TweenScale>();
        tp.PlayForward();
    }

    public void TweenFinished()
    {
        // Applies the same grey tint as already-collected days, then sets the flag that the
        // parent's StartGetAnimation polls.
        frameSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        dailyNumber.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        itemSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        mIsFinishAnimation = true;
    }

}
