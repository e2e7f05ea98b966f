/*
 * Builds a vertical, scrollable column of table rows for one stat type from an array of strings.
 * Rows created on earlier calls are reused. StatsParamAccess is the per-row component: it writes
 * the row's label and toggles its visibility. New rows are spaced 50 units apart with alternating
 * backgrounds. Kill destroys the rows, and OnDestroy calls it with true, which also drops the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsParamAccess : MonoBehaviour
{
    [SerializeField, Header("スタッツパラメータの表示部分")]
    private UILabel ParamLabel;

	/// <summary>
	/// The property is write-only and sets the row's label text directly.
	/// </summary>
	public string ParamData
	{
		set
		{
			this.ParamLabel.text = value;
		}
	}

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
}

public class StatsParam : MonoBehaviour
{
    /// <summary>
    /// MAX comes after the last real stat. GetCreateObjectName has no case for it and returns an
    /// empty string.
    /// </summary>
    public enum StatsType
    {
        MIN,
        PTS,
        REB,
        AST,
        STL,
        BLK,
        EFF,
        FGM_A,
        PM3_A,
        FTM_A,
        PF,
        TO,

        MAX,
    }

    [SerializeField]
    [Header("スタッツアイテム生成用プレハブ")]
    private GameObject          StatsParamItemPrefab;

    [SerializeField, Header("スタッツアイテム用スクロールビュー")]
    private UIScrollView        ScrollView;

    //---
    private List<StatsParamAccess>    StatsParamObjList = new List<StatsParamAccess>();
    
    void OnDestroy()
    {
        Kill(true);        
    }

    /// <summary>
    /// With false, the rows are destroyed and the list is emptied but kept for reuse. With true,
    /// the list is set to null, so Setup must not be called afterwards.
    /// </summary>
    public void Kill(bool in_isDestroy)
    {
        if (StatsParamObjList != null)
        {
            for (int i = 0; i < StatsParamObjList.Count; i++)
            {
                GameObject.Destroy(StatsParamObjList[i].gameObject);
                StatsParamObjList[i] = null;
            }
            StatsParamObjList.Clear();
            
            if (in_isDestroy == true)
            {
                StatsParamObjList.TrimExcess();
                StatsParamObjList = null;
            }
        }

    }

    public void Setup(string[] StatsParam, StatsType in_eStatsType)
    {
        for (int i = 0; i < StatsParam.Length; i++)
        {
            // A row already exists at this index, so it is reused and shown. Rows beyond the new
            // array's length are left as they are.
            if (StatsParamObjList.Count > i)
            {
                StatsParamObjList[i].Active = true;
                StatsParamObjList[i].ParamData = StatsParam[i].ToString();
            }
            else
            {
                GameObject prefabParamObj = GameObject.Instantiate(StatsParamItemPrefab) as GameObject;                

                prefabParamObj.transform.parent = this.transform;
                prefabParamObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // The rows stack downward, so index 2 sits at y = -100.
                prefabParamObj.transform.localPosition = new Vector3(0.0f, (float)(-50 * i), 0.0f);

                // For example, PM3_A at index 0 is named "3PM-A_0".
                prefabParamObj.name = GetCreateObjectName(in_eStatsType) + i;

                // The row and its children take this object's layer.
                TeamUtility.ChangeLayersChildlen(prefabParamObj, LayerMask.LayerToName(this.gameObject.layer));

                // Even indices use Table_bg02 and odd indices Table_bg01, which alternates the row
                // backgrounds.
                prefabParamObj.GetComponent<UISprite>().spriteName = (i % 2 == 0) ? "Table_bg02" : "Table_bg01";
                // Dragging on a row scrolls the shared scroll view.
                prefabParamObj.GetComponent<UIDragScrollView>().scrollView = ScrollView;

                StatsParamAccess tmpParamAccess = prefabParamObj.GetComponent<StatsParamAccess>();
                tmpParamAccess.Active = true;
                tmpParamAccess.ParamData = StatsParam[i];
                
                StatsParamObjList.Add(tmpParamAccess);
            }
        }
    }

    private string GetCreateObjectName(StatsType in_eStatsType)
    {
        switch (in_eStatsType)
        {
            case  StatsType.MIN:  return "MIN_";
            case  StatsType.PTS :  return "PTS_"; 
            case  StatsType.REB :  return "REB_"; 
            case  StatsType.AST :  return "AST_"; 
            case  StatsType.STL :  return "STL_"; 
            case  StatsType.BLK :  return "BLK_"; 
            case  StatsType.EFF :  return "EFF_"; 
            case  StatsType.FGM_A :  return "FGM_A_"; 
            case  StatsType.PM3_A :  return "3PM-A_"; 
            case  StatsType.FTM_A :  return "FTM_A_"; 
            case  StatsType.PF :  return "PF_"; 
            case  StatsType.TO :  return "TO_";             
        }

        return string.Empty;
    }
}
