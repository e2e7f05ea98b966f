/*
 * A minimal list row that hands its player data to the PlayerWindow on the same GameObject and
 * keeps a reference for the UserPlayer property. Start and OnDestroy call the base list object's
 * init and kill.
 */
namespace RENLEZA.Transfer
{
	using System;

	/// <summary>
	/// 選手移籍画面（小さいバージョン）で使用する、選手ごとの表示アイテムです。
	/// </summary>
	public sealed class PlayerListItemCompact : CListBaseObj
	{
		private Network.UserPlayerData m_userPlayer;

	    public Network.UserPlayerData UserPlayer
	    {
			get { return m_userPlayer; }
	    }

		
		private void Start()
		{
			init();
		}

		private void OnDestroy()
		{
			kill();
		}


		#region ListBaseObj Method
		
		/// <summary>
		/// 表示するデータをセットします。
		/// </summary>
		/// <param name="in_listOneData">選手一人分の所持選手データ。</param>
		public override void setUpListData(object in_listOneData)
		{
			if (null == in_listOneData)
			{
				throw new System.ArgumentNullException("in_listOneData", "Miss List Object Data is Null!!");
			}
			
			Network.UserPlayerData userPlayer = null;
			try
			{
				// The as operator gives null for any object that is not a UserPlayerData, and that
				// null is passed on to PlayerWindow.Setup.
				userPlayer = in_listOneData as Network.UserPlayerData;
			}
			catch (InvalidCastException e)
			{
				throw new System.InvalidCastException("in_listOneData は UserPlayerData ではないのでキャストできません！", e);
			}
			// The window is set up before the reference is stored.
			GetComponent<PlayerWindow>().Setup(userPlayer);
			m_userPlayer = userPlayer;
		}
		
		#endregion // ListBaseObj Method
	}
}
