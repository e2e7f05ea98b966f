/*
 * Displays one bonus-day cell. Initial(index) reads BeginnerLoginBonuses row index+1, shows icons
 * for its slots, labels the first and last cells as start and goal, and greys out days before the
 * current one. StartGetItemAnimation shows the get mark and plays its TweenScale. OnTweenFinished
 * greys the icons and sets IsFinishAnimation, which the window's coroutine polls.
 */
using UnityEngine;

public class NewPlayerLoginItem : MonoBehaviour {

    /// <summary>
    /// アイテムスプライト
    /// </summary>
    [SerializeField]
    private UITexture[] itemSprite;

    /// <summary>
    /// 取得したアイテムの上に表示するスプライト
    /// </summary>
    [SerializeField]
    private UISprite getSprite;

    [SerializeField]
    private UISprite barSprite;

    [SerializeField]
    private UILabel titleLabel;

    private bool mIsFinishAnimation;

    public bool IsFinishAnimation
    {
        get
        {
            return mIsFinishAnimation;
        }
    }

    public void Initial(int index)
    {
        mIsFinishAnimation = false;

        titleLabel.gameObject.SetActive(false);

        getSprite.gameObject.SetActive(false);

        // Current day id; cells with index below id-1 count as already received.
        int num = Singleton<GameStateManager>.Instance.BeginnerLoginBonusId;

        DataBase.BeginnerLoginBonusData bonusData = DataBase.ManagerBase<DataBase.BeginnerLoginBonuses, DataBase.BeginnerLoginBonusData>.Get(index + 1);
        int[] itemList = new int[4] { bonusData.item_id1, bonusData.item_id2, bonusData.item_id3, bonusData.item_id4 };
        int[] playerList = new int[4] { bonusData.player_id1, bonusData.player_id2, bonusData.player_id3, bonusData.player_id4 };
        
        for (int j = 0; j < itemSprite.Length; j++)
        {
            if (itemList[j] != 0)
            {
                ItemUtility.UpdateItemIcon(itemSprite[j], DataBase.ManagerBase<DataBase.Items, DataBase.ItemData>.Get(itemList[j]).icon);
                itemSprite[j].gameObject.SetActive(true);
            }
            else
            {
                // Hides an empty item slot, though a player in the same slot re-enables it below.
                itemSprite[j].enabled = false;
            }

            if (playerList[j] != 0)
            {
                // A player slot replaces any item icon with the generic player icon and turns the
                // texture back on.
                ItemUtility.UpdateItemIcon(itemSprite[j], "item_icon00_player_2");
                itemSprite[j].enabled = true;
            }
        }
         
        if (index == 0)
        {
            titleLabel.gameObject.SetActive(true);
            titleLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("NEW_PLAYER_LOGIN_BONUS_ITEM_START_LABEL");
        }

        if (index == (int)DataBase.ManagerBase<DataBase.BeginnerLoginBonuses, DataBase.BeginnerLoginBonusData>.Count - 1)
        {
            // The last cell hides its bar sprite and shows the goal label instead.
            barSprite.enabled = false;

            titleLabel.gameObject.SetActive(true);
            titleLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("NEW_PLAYER_LOGIN_BONUS_ITEM_GOAL_LABEL");
        }

        // Past days start greyed with the get mark; the current day's cell is left for
        // StartGetItemAnimation.
        if (index < num - 1)
        {
            for (int i = 0; i < itemSprite.Length; i++)
            {
                itemSprite[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
            getSprite.gameObject.SetActive(true);
        }
    }

    public void StartGetItemAnimation()
    {
        getSprite.gameObject.SetActive(true);
        TweenScale TS = getSprite.GetComponent<TweenScale>();
        TS.PlayForward();
    }

    /// <summary>
    /// CallBack
    /// </summary>
    public void OnTweenFinished()
    {
        for (int i = 0; i < itemSprite.Length; i++)
        {
            itemSprite[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        // Setting this flag ends the polling loop in the window's coroutine.
        mIsFinishAnimation = true;
    }
}
