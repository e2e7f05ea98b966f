/*
 * Lays out up to seven bar sprites end to end for one championship category record. SetBar hides
 * each bar whose range is zero and counts the nonzero ranges into m_MaxCount, then calls
 * ChangeBarW from index 6 down to 0, so the highest-index visible bar sits leftmost at START_X.
 * ChangeBarW skips inactive bars and sizes each remaining one, either as a percentage of MAX_W or
 * from a fixed width table. It places each bar at the right edge of the bar placed before it,
 * which m_DrawBars remembers for the length of one SetBar call.
 */
using UnityEngine;
using System.Collections.Generic;
using CategoriesType = DataBase.ChampionshipCategoriesTypes;
using DataBase;

public class CategoryBar : MonoBehaviour
{
    private const float START_X = -198f;
    /// <summary>
    /// Full width the bars share; in the win-rate case a range of 100 fills it, and every row of
    /// m_RankBarWidth sums to it.
    /// </summary>
    private const float MAX_W = 630f;

    [SerializeField]
    private UISprite[] m_Bars;

    private int m_MaxCount;
    private int m_CategoryCnt;
    /// <summary>
    /// Row is the number of visible bars minus one, column is the order in which ChangeBarW places
    /// a bar; with three visible bars row 2 gives 450, 135 and 45, which sum to 630.
    /// </summary>
    private int[,] m_RankBarWidth = new int[,]
    {
        { 630, 0, 0, 0, 0, 0, 0 },
        { 540, 90, 0, 0, 0, 0, 0 },
        { 450, 135, 45, 0, 0, 0, 0 },
        { 360, 120, 90, 60, 0, 0, 0 },
        { 315, 120, 90, 60, 45, 0, 0 },
        { 315, 100, 80, 60, 45, 30, 0 },
        { 315, 85, 70, 60, 45, 35, 20 }
    };

    /// <summary>
    /// Bars already placed in the current SetBar pass; the last one supplies the x position for the
    /// next.
    /// </summary>
    private List<UISprite> m_DrawBars = new List<UISprite>();

    public void SetBar(ChampionshipCategoryData _data)
    {
        // Both counters are reset because ChangeBarW uses m_CategoryCnt as a column index and
        // m_MaxCount as a row index.
        m_MaxCount = 0;
        m_CategoryCnt = 0;

        if (_data.category_1_range == 0)
        {
            m_Bars[0].gameObject.SetActive(false);
        }
        else
        {
            m_MaxCount++;
        }

        if (_data.category_2_range == 0)
        {
            m_Bars[1].gameObject.SetActive(false);
        }
        else
        {
            m_MaxCount++;
        }

        if (_data.category_3_range == 0)
        {
            m_Bars[2].gameObject.SetActive(false);
        }
        else
        {
            m_MaxCount++;
        }

        if (_data.category_4_range == 0)
        {
            m_Bars[3].gameObject.SetActive(false);
        }
        else
        {
            m_MaxCount++;
        }

        if (_data.category_5_range == 0)
        {
            m_Bars[4].gameObject.SetActive(false);
        }
        else
        {
            m_MaxCount++;
        }

        if (_data.category_6_range == 0)
        {
            m_Bars[5].gameObject.SetActive(false);
        }
        else
        {
            m_MaxCount++;
        }

        if (_data.category_7_range == 0)
        {
            m_Bars[6].gameObject.SetActive(false);
        }
        else
        {
            m_MaxCount++;
        }

        // Placement runs from index 6 to 0 and every call reads the previous bar's position, so
        // this order decides the left-to-right layout.
        ChangeBarW(6, _data.categories_type, _data.category_7_range);
        ChangeBarW(5, _data.categories_type, _data.category_6_range);
        ChangeBarW(4, _data.categories_type, _data.category_5_range);
        ChangeBarW(3, _data.categories_type, _data.category_4_range);
        ChangeBarW(2, _data.categories_type, _data.category_3_range);
        ChangeBarW(1, _data.categories_type, _data.category_2_range);
        ChangeBarW(0, _data.categories_type, _data.category_1_range);

        // Cleared so the next SetBar starts again at START_X.
        m_DrawBars.Clear();
    }

    public void ChangeBarW(int _num,int _type,int _range)
    {
        if(!m_Bars[_num].gameObject.activeSelf)
        {
            return;
        }

        m_CategoryCnt++;

        UISprite sprite = m_Bars[_num];

        if (_type == (int)CategoriesType.WinRate)
        {
            // Range is read as a percentage: a range of 40 gives (int)(630 * 0.4) = 252.
            sprite.width = (int)(MAX_W * ((float)_range / 100f));

            if (m_DrawBars.Count != 0f)
            {
                // Starts where the previous bar ends: a bar at -198 with width 252 puts this one
                // at 54.
                float pos = m_DrawBars[m_DrawBars.Count - 1].gameObject.transform.localPosition.x + m_DrawBars[m_DrawBars.Count - 1].width;

                sprite.gameObject.transform.transform.localPosition = new Vector3(pos, 0, 0);
            }
            else
            {
                sprite.gameObject.transform.transform.localPosition = new Vector3(START_X, 0, 0);
            }
        }
        else
        {
            // m_CategoryCnt was already incremented, so the first placed bar reads column 0 of the
            // row chosen by the visible count.
            sprite.width = m_RankBarWidth[m_MaxCount - 1, m_CategoryCnt-1];

            if (m_DrawBars.Count != 0f)
            {
                float pos = m_DrawBars[m_DrawBars.Count - 1].gameObject.transform.localPosition.x + m_DrawBars[m_DrawBars.Count - 1].width;

                sprite.gameObject.transform.transform.localPosition = new Vector3(pos, 0, 0);
            }
            else
            {
                sprite.gameObject.transform.transform.localPosition = new Vector3(START_X, 0, 0);
            }
        }

        m_DrawBars.Add(sprite);
    }
}
