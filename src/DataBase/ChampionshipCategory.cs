/*
 * Row type and manager for "championship_categories". Each row has a schedule id, category
 * settings and seven range values. GetOpenCategorys picks rows by schedule.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class ChampionshipCategoryData : DataBasis
	{
		public readonly int championship_category_id;
		public readonly int championship_schedule_id;
		public readonly int pre_category;
		public readonly int categories_type;
		/// <summary>
		/// Seven separate fields, one per category number.
		/// </summary>
		public readonly int category_1_range;
		public readonly int category_2_range;
		public readonly int category_3_range;
		public readonly int category_4_range;
		public readonly int category_5_range;
		public readonly int category_6_range;
		public readonly int category_7_range;

		private ChampionshipCategoryData() { }

		protected ChampionshipCategoryData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class ChampionshipCategories : ManagerBase<ChampionshipCategories, ChampionshipCategoryData>
	{
		public ChampionshipCategories() : base("championship_categories", 1, "championship_category_id")
		{
		}

		/// <summary>
		/// 現在解放されているカテゴリを返す
		/// </summary>
		/// <param name="_id">大会スケジュールID</param>
		/// <returns>カテゴリデータ</returns>
		public static List<ChampionshipCategoryData> GetOpenCategorys(int _id)
		{
			// A new list on each call, so callers may change it without touching AllData.
			List<ChampionshipCategoryData> categoryDataList = new List<ChampionshipCategoryData>();

			foreach (var data in AllData)
			{
				// Only the schedule id is compared; any row with a matching id is added, in
				// AllData enumeration order. An id with no match returns an empty list, not null.
				if (data.championship_schedule_id == _id)
				{
					categoryDataList.Add(data);
				}
			}

			return categoryDataList;
		}
	}
}
