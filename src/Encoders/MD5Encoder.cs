/*
 * Produces an MD5 fingerprint of any serializable object by serializing it with BinaryFormatter
 * and hashing the bytes to uppercase hex; the hash covers the formatter's full output, including
 * type information, not just field values.
 */
namespace Encoders
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Cryptography;
    using UnityEngine;

    public class MD5Encoder
    {
        public static string Encrypt(object encrypt)
        {
            string str = string.Empty;
            byte[] buffer = ObjectToByteArray(encrypt);
            using (MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider())
            {
                str = BitConverter.ToString(provider.ComputeHash(buffer)).Replace("-", string.Empty);
            }
            return str;
        }

        /// <summary>
        /// The object graph must be serializable. On SerializationException the error is logged and
        /// null is returned, which makes ComputeHash in Encrypt throw ArgumentNullException. The
        /// stream is closed in finally on both paths, after ToArray has already copied the bytes.
        /// </summary>
        private static byte[] ObjectToByteArray(object objectToSerialize)
        {
            MemoryStream serializationStream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(serializationStream, objectToSerialize);
                return serializationStream.ToArray();
            }
            catch (SerializationException exception)
            {
                Debug.LogError("Error occurred during serialization. Message: " + exception.Message);
                return null;
            }
            finally
            {
                serializationStream.Close();
            }
        }
    }
}
