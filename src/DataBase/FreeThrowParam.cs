/*
 * Row type and manager for "freethrow_params"; each row pairs a shoot threshold with a weight, and
 * GetFreeThrowWeight picks a weight for a given value.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

namespace DataBase
{
	[Serializable]
	public class FreeThrowParamsData : DataBasis
	{
		public readonly int freethrow_param_id;
		public readonly int shoot;
		public readonly int weight;

		private FreeThrowParamsData(){}

		protected FreeThrowParamsData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class FreeThrowParams : ManagerBase<FreeThrowParams, FreeThrowParamsData>
	{
		public FreeThrowParams() : base("freethrow_params", 1, "freethrow_param_id")
		{
		}
		
		/// <summary>
		/// ウェイトを返します
		/// </summary>
		/// <param name="_pow">フリースロー時の命中補正</param>
		/// <returns></returns>
		public static int GetFreeThrowWeight(int _pow)
		{
			int weight = 0;
			// Returns the weight of the first row in array order whose shoot is at most _pow, and
			// 0 if none matches. Example: rows (shoot 80, weight 5) then (shoot 50, weight 3) with
			// _pow 60 skip the first row and return 3; row order therefore decides the result.
			foreach (var data in AllDataToArray)
			{
				if(_pow >= data.shoot)
				{
					weight = data.weight;
					break;
				}
			}
			
			return weight;
		}
	}
}
