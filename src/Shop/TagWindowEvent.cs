using UnityEngine;

namespace Shop {
	/// <summary>
	/// Tab row of the shop (CT points, items, player slots, history): MainTagChange turns on the tab
	/// at the given index and turns the others off. The tabs' own click handlers live on ShopScene.
	/// </summary>
	public class TagWindowEvent : MonoBehaviour {
		#region member

		[SerializeField, Header("メインタグ(左から順)")]
		private UIToggle[] m_MainTags;

		#endregion member
		#region function

		/// <summary>
		/// メインタグの切り替え
		/// </summary>
		public void MainTagChange(int _index)
		{
			for (int i = 0; i < m_MainTags.Length; i++)
			{
				m_MainTags[i].value = (i == _index);
			}
		}

		#endregion function
	}
}
