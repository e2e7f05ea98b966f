/*
 * Shows one item's icon, count, name, summary and possession count. Setup fills every label from a
 * Network.ItemData and takes the name and summary text from master tables keyed by item_id.
 */
using UnityEngine;

using Network;
using DataBase;
using TextResource = DataBase.TextResources;

namespace RENLEZA.Item
{
	/// <summary>
	/// 使用するアイテム情報
	/// </summary>
	public class UseItemDetail : MonoBehaviour 
	{
		[SerializeField]
		private UITexture mItemSprite; //アイコン
		
		[SerializeField]
		private UILabel mItemCountLabel; //個数
		[SerializeField]
		private UILabel mItemNameLabel; //名前
		[SerializeField]
		private UILabel mItemDetailLabel; //説明文
		
		[SerializeField]
		private UILabel mItemHaveParamLabel;
		[SerializeField]
		private UILabel mItemHaveParamValue;
		
		public void Setup( Network.ItemData itemData )
		{
			//アイコンのセット
			ItemUtility.UpdateItemIcon( mItemSprite, ItemUtility.GetItemSpriteName( itemData.item_id, true ) );
			
			//名前と説明をセットする
			mItemCountLabel.text	= string.Format( TextDataManager.Change( TextResource.COMMON_COUNT_PLUS ), itemData.effect_value );
			mItemNameLabel.text		= TextDataManagerBase<ItemNames>.Change( itemData.item_id );
			mItemDetailLabel.text	= TextDataManagerBase<ItemSummaries>.Change( itemData.item_id );
			mItemHaveParamLabel.text = TextDataManager.Change( TextResource.COMMON_POSSESSION_NUMBER );
			mItemHaveParamValue.text	= itemData.cnt.ToString();
		}
	}
}
