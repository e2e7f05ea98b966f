/*
 * Asks the server to prepare an in-app point purchase for one product id and returns a transaction
 * id plus a security key that arrives encrypted. The response must carry txn_id, txn_time and csk.
 * The key is decrypted with a password built from the transaction id, the current NetworkManager
 * session id and txn_time. The same session id must therefore be in place when the response is
 * handled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Text;
using UnityEngine;
using Network;

namespace Network
{
	public class MessageShopPrepareIapPointSoftWorld : Message
	{
		public MessageShopPrepareIapPointSoftWorld(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.ShopPrepareIapPointSoftWorld, callback, callbackError)
		{
		}

		// Input
		public string ProductId { get; set; }

		// Output
		public string TxnId { get; private set; }
		public string CompanySecurityKey { get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			data = new Dictionary<string, string>();

			// param
			data["product_id"] 		= this.ProductId;

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

            string txn_id;
            success = Message.GetData(data, "txn_id", out txn_id);
			if (!success) return false;
			// TxnId is set before decryption, so it stays populated even if the key cannot be
			// decrypted.
			this.TxnId = txn_id;

            // txn_time is not stored; it only feeds the decryption password.
            int txn_time;
            success = Message.GetData(data, "txn_time", out txn_time);
			if (!success) return false;

            string csk;
            success = Message.GetData(data, "csk", out csk);
			if (!success) return false;

			//decrypt
			try {
				var toDecrypt = csk;
				// Example: txn_id "T1", session id "S" and txn_time 100 give the password
				// "T1-S-100".
				var password = TxnId + "-" + NetworkManager.Instance.SessionId + "-" + txn_time;
				this.CompanySecurityKey = this.decrypt(toDecrypt,password);
			}
			catch (System.Exception exception) {
				Debug.LogError("[MessageShopPrepareIapPointSoftWorld] can't decrypted the CSK: txn_id=" + this.TxnId + ", e=" + exception);
				return false;
			}

			return true;
		}
		/// <summary>
		/// Hashes the password with SHA-256 to get a 32-byte AES key and uses the first 16 bytes of
		/// that hash as the IV. It then base64-decodes the input and decrypts it with PKCS7
		/// padding.
		/// </summary>
		private string decrypt(string toDecrypt, string password)
		{
			//hash password
			var sha256 = SHA256.Create();
			// Encoding.Default is used both for the password bytes and for the decrypted result,
			// so both depend on the platform's default encoding.
			var hash = sha256.ComputeHash(System.Text.Encoding.Default.GetBytes(password));
			var iv = new byte[16];
			Array.Copy(hash,iv,16);
			RijndaelManaged rijndael = new RijndaelManaged ();
			rijndael.Key = hash;
			rijndael.IV = iv;
			rijndael.Padding = PaddingMode.PKCS7;
			ICryptoTransform decryptor = rijndael.CreateDecryptor (rijndael.Key, rijndael.IV);
			//base64decode
			var toDecryptBytes = System.Convert.FromBase64String(toDecrypt);
			//do decrypt
			var decrypted = decryptor.TransformFinalBlock (toDecryptBytes, 0, toDecryptBytes.Length);
			var decryptedString = System.Text.Encoding.Default.GetString(decrypted);
			return decryptedString;
		}
	}
}
