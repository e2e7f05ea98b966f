/*
 * Loads the operation data the same way as the master data: the reply gives a local zip path, the
 * file's hash is checked, and every archive entry becomes UTF-8 text in Datas, keyed by its name
 * without .csv. A missing path, a hash mismatch, or a failed base check returns false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using Ionic.Zip;

namespace Network
{
	/// <summary>
	/// オペレーションデータの取得
	/// </summary>
	public class MessageAppGetOperationData : Message
	{
		public string Path { get; private set; }
		public Dictionary<string,string> Datas { get; private set; }
		
		public MessageAppGetOperationData( Message.CallbackSuccess callback, CallbackError callbackError = null )
			: base( Network.Command.AppGetOperationData, callback, callbackError )
		{
		}

		protected override bool	SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (success == false)
			{
				return false;
			}

			string path;
			if (GetData(data,"path", out path) == false)
			{
				return false;
			}

			Path = path;
			//ハッシュチェック
			string hash = Utility.GetFileHash(path);
			// Compared with the operation data hash, not the master one; on a mismatch nothing is
			// unpacked.
			if (Singleton<GameStateManager>.Instance.OperationDataHash != hash)
			{
				return false;
			}

			//.zipにして帰ってくるのでバラバラにする
			Dictionary<string, string> operationDatas = new Dictionary<string, string>();
			using( FileStream fs = File.Open( path, FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{
				using( ZipInputStream zipStream = new ZipInputStream( fs ) )
				{
					byte[] buff = new byte[1024 * 512];
					int size;
					ZipEntry entry;
					while( (entry = zipStream.GetNextEntry()) != null )
					{//書庫の中
						using( MemoryStream outStream = new MemoryStream() )
						{
							// Reads the current entry to its end in 512 KiB chunks; Read returns 0
							// at the end of the entry, and GetNextEntry then moves on.
							while( (size = zipStream.Read( buff, 0, buff.Length )) > 0 )
							{
								outStream.Write( buff, 0, size );
							}
							string filename = entry.FileName.Replace( ".csv", string.Empty );
							operationDatas[filename] = System.Text.Encoding.UTF8.GetString( outStream.ToArray() );
							Debug.Log( filename + ": " + operationDatas[filename] );
						}
					}
				}
			}

			this.Datas = operationDatas;
			return true;
		}
	}
}
