/*
 * Row type and manager for "game_constants", where each row is a name and a string value. Typed
 * getters parse the value on each read, and GetConstantData finds a row by name.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class GameConstantData : DataBasis
	{
		public readonly string name;
		public readonly string value;

		public GameConstantData() { }

		protected GameConstantData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}

		public string stringValue { get { return value; } }
		/// <summary>
		/// int.Parse, long.Parse and float.Parse throw FormatException when the string does not
		/// fit; float.Parse uses the current culture.
		/// </summary>
		public int intValue { get { return int.Parse(value); } }
		public long longValue { get { return long.Parse(value); } }
		public float floatValue { get { return float.Parse(value); } }

        /// <summary>
        /// セットアップ後実行
        /// </summary>
        public override void AfterSetup()
        {
        }
	}

	public class GameConstants : ManagerBase<GameConstants, GameConstantData>
	{
		public GameConstants() : base("game_constants", 1, "name")
		{
		}

		/// <summary>
		/// ゲーム内定数データを取得。
		/// </summary>
		/// <param name="name">値を渡してください。</param>
		/// <returns></returns>
		public static GameConstantData GetConstantData(string name)
		{
			// Linear scan that returns the first row whose name matches exactly, or null when none
			// does.
			foreach (GameConstantData gameConstantData in AllData)
			{
				if (gameConstantData.name == name)
				{
					return gameConstantData;
				}
			}
			return null;
		}
	}
}
