/*
 * Row type and manager for "items". The two Set methods copy master fields onto network item
 * objects looked up by their item_id.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using Network;

namespace DataBase
{
	[Serializable]
	public class ItemData : DataBasis
	{
		public readonly int item_id;
		public readonly string name;
		public readonly int category_id;
		public readonly int effect_id;
		public readonly int effect_value;
		public readonly int rarity;
		public readonly string icon;
		
		private ItemData(){}
	
		protected ItemData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class Items : ManagerBase<Items, ItemData>
	{
		public Items() : base("items", 1, "item_id")
		{
		}
		
		/// <summary>
		/// アイテムデータをセットアップする
		/// </summary>
		/// <param name="data">参照型</param>
		/// <returns>取得できているかどうか</returns>
		public bool SetItemData(ref Network.ItemData data)
		{
			try
			{
				// ref lets the copied values reach the caller's variable even when
				// Network.ItemData is a value type.
				ItemData itemData = Items.Get(data.item_id);
				// A lookup that throws, or one that returns null, fails here before any field is
				// written, so a false return leaves data untouched.
				data.name = itemData.name;
				data.category_id = itemData.category_id;
				data.effect_id = itemData.effect_id;
				data.effect_value = itemData.effect_value;
				data.icon = itemData.icon;
			}
			catch
			{
				// Every exception is swallowed and reported only as false.
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// 配送アイテムデータをセットアップする
		/// </summary>
		/// <param name="data">参照型</param>
		/// <returns>取得できているかどうか</returns>
		public bool SetDeliveryBoxItemData(ref Network.DeliveryBoxItemData data)
		{
			try
			{
				// Same lookup as SetItemData, but effect_value is not copied to the delivery box
				// item.
				ItemData itemData = Items.Get(data.item_id);
				data.name = itemData.name;
				data.category_id = itemData.category_id;
				data.effect_id = itemData.effect_id;
				data.icon = itemData.icon;
			}
			catch
			{
				return false;
			}
			
			return true;
		}
	}
}
