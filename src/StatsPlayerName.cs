/*
 * Builds a vertical, scrollable column of player-name rows, reusing rows created on earlier calls.
 * PlayerNameAccess fills each row: it sets the position icon from the player's main position id
 * and the label from the player id. Rows are spaced 50 units apart with alternating backgrounds.
 * Kill destroys the rows, and OnDestroy calls it with true, which also drops the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerNameAccess : MonoBehaviour
{
    [SerializeField, Header("選手のメインポジション表示用")]
    private UISprite			PositionIcon;

    [SerializeField, Header("選手名")]
    private UILabel				PlayerName;
   
	public bool Active
	{
		get
		{
			return this.gameObject.activeSelf;
		}
		set
		{
			this.gameObject.SetActive(value);
		}
	}

    public void SetupData(StatsWindowData.PlayerSimpleData in_playerSimpleData)
    {
        // The icon sprite name is looked up from the main position id, and the name text from the
        // player id.
        PositionIcon.spriteName = PlayerDataUtility.GetPositionIconName(in_playerSimpleData.MainPositionId);        

        PlayerName.text = DataBase.PlayerNames.ChangeFromPlayerId(in_playerSimpleData.PlayerId);         
    }

}

public class StatsPlayerName : MonoBehaviour
{
    [SerializeField]
    [Header("選手名生成用プレハブ")]
    private GameObject          PlayerNameItemPrefab;

    [SerializeField, Header("選手名用スクロールビュー")]
    private UIScrollView        ScrollView;

    //---
    private List<PlayerNameAccess>    PlayerNameObjList = new List<PlayerNameAccess>();
    
    void OnDestroy()
    {
        Kill(true);        
    }

    /// <summary>
    /// With false, the list is emptied and kept for reuse. With true, it becomes null, so Setup
    /// must not follow.
    /// </summary>
    public void Kill(bool in_isDestroy)
    {
        if (PlayerNameObjList != null)
        {
            for (int i = 0; i < PlayerNameObjList.Count; i++)
            {
                GameObject.Destroy(PlayerNameObjList[i].gameObject);
                PlayerNameObjList[i] = null;
            }
            PlayerNameObjList.Clear();
            
            if (in_isDestroy == true)
            {
                PlayerNameObjList.TrimExcess();
                PlayerNameObjList = null;
            }
        }

    }

    public void Setup(StatsWindowData.PlayerSimpleData[] in_playerSimpleDataArray)
    {
        for (int i = 0; i < in_playerSimpleDataArray.Length; i++)
        {
            // An existing row is reused and refilled. Rows past the new array's length stay as
            // they were.
            if (PlayerNameObjList.Count > i)
            {
                PlayerNameObjList[i].Active = true;
                PlayerNameObjList[i].SetupData(in_playerSimpleDataArray[i]);
            }
            else
            {
                GameObject prefabPlayerNameObj = GameObject.Instantiate(PlayerNameItemPrefab) as GameObject;                

                prefabPlayerNameObj.transform.parent = this.transform;
                prefabPlayerNameObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // Index i sits at y = -50 * i, so index 3 is at -150.
                prefabPlayerNameObj.transform.localPosition = new Vector3(0.0f, (float)(-50 * i), 0.0f);

                prefabPlayerNameObj.name = "PlayerName_" + i;

                TeamUtility.ChangeLayersChildlen(prefabPlayerNameObj, LayerMask.LayerToName(this.gameObject.layer));

                // Even rows get Table_bg02 and odd rows Table_bg01.
                prefabPlayerNameObj.GetComponent<UISprite>().spriteName = (i % 2 == 0) ? "Table_bg02" : "Table_bg01";
                prefabPlayerNameObj.GetComponent<UIDragScrollView>().scrollView = ScrollView;

                PlayerNameAccess tmpParamAccess = prefabPlayerNameObj.GetComponent<PlayerNameAccess>();
                
                tmpParamAccess.Active = true;
                tmpParamAccess.SetupData(in_playerSimpleDataArray[i]);
                
                PlayerNameObjList.Add(tmpParamAccess);
            }
        }
    }    
}
