/*
 * Builds greeting entries from the GreetingMessages table and hands them to the list UI. Reading
 * AllDataArray refills the cached list with one entry per table row, with IDs starting at 1.
 * GetGreetinMessage reads that cache, so it works only after AllDataArray has been read and before
 * Kill.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;
/// <summary>
/// 挨拶メッセージ用のデータクラス
/// </summary>
public class GreetingDataList
{
	private List<__GreetingMessageData>	m_greetingList = new List<__GreetingMessageData>();

	/// <summary>
	/// スクリプトを消す時の挙動
	/// </summary>
	public void Kill()
	{
		if( ( m_greetingList != null ))
		{
			m_greetingList.Clear();
			m_greetingList.TrimExcess();
			m_greetingList	= null;
		}
	}

	/// <summary>
	/// 挨拶メッセージリストのデータを返す、
	/// </summary>
	/// <value>The greeting list.</value>
	public __GreetingMessageData[] AllDataArray
	{
		get{
			m_greetingList.Clear();

			// The loop runs from 1 to Count inclusive, so with three greetings the cache holds IDs
			// 1, 2 and 3 at indexes 0, 1 and 2.
			for (int idx = 1; idx <= GreetingMessages.AllData.Count; ++idx)
			{
				m_greetingList.Add ( new __GreetingMessageData( idx, GreetingMessages.Change( idx ) ) );
			}

			return m_greetingList.ToArray();
		}
	}

	/// <summary>
	/// 挨拶メッセージデータ
	/// </summary>
	public class __GreetingMessageData
	{
		public __GreetingMessageData( int in_id, string in_message )
		{
			ID				= in_id;
			GreetingMessage	= in_message;
		}

		public	int		ID
		{
			get;
			set;
		}
		public	string	GreetingMessage
		{
			get;
			set;
		}
	}

	/// <summary>
	/// インデックスから 挨拶メッセージを出力する
	/// </summary>
	/// <returns>The greetin message.</returns>
	/// <param name="in_index">メッセージのインデックス</param>
	public __GreetingMessageData GetGreetinMessage( int in_index )
	{
		return m_greetingList[ in_index ];
	}

	/// <summary>
	/// 挨拶メッセージを出力する
	/// </summary>
	/// <returns>The greeting message.</returns>
	/// <param name="in_greetingId">0以上の挨拶メッセージid</param>
	public string GetGreetingStringData( int in_greetingId )
	{
		var greetingStr = GreetingMessages.Change( in_greetingId );
		// When the lookup gives back the ID's own text, such as "4" for 4, an empty string is
		// returned instead.
		if (greetingStr == in_greetingId.ToString () ) {
			greetingStr = string.Empty;
		}
		return greetingStr;
	}
}
