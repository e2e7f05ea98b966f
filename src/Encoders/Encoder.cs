using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Encoders
{
    /// <summary>
    /// Key and IV are Base64 strings. GenerateKey must run with the same type before Encrypt or
    /// Decrypt, and both sides must use the same Key and IV.
    /// </summary>
    public class Encoder
    {
        public string Key { get; set; }
        public string IV { get; set; }
        public string random_number { get; set; }

        public void GenerateKey(EncoderType type)
        {
            switch (type)
            {
                case EncoderType.DES:
                    using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider())
                    {
                        provider.GenerateIV();
                        this.IV = Convert.ToBase64String(provider.IV);
                        provider.GenerateKey();
                        this.Key = Convert.ToBase64String(provider.Key);
                    }
                    break;
                case EncoderType.RC2:
                    using (RC2CryptoServiceProvider provider2 = new RC2CryptoServiceProvider())
                    {
                        provider2.GenerateIV();
                        this.IV = Convert.ToBase64String(provider2.IV);
                        provider2.GenerateKey();
                        this.Key = Convert.ToBase64String(provider2.Key);
                    }
                    break;
                case EncoderType.TripleDES:
                    using (TripleDESCryptoServiceProvider provider3 = new TripleDESCryptoServiceProvider())
                    {
                        provider3.GenerateIV();
                        this.IV = Convert.ToBase64String(provider3.IV);
                        provider3.GenerateKey();
                        this.Key = Convert.ToBase64String(provider3.Key);
                    }
                    break;
                // For RSA, Key holds the full key pair as XML, private part included, and there is
                // no IV.
                case EncoderType.RSA:
                    using (RSACryptoServiceProvider provider4 = new RSACryptoServiceProvider())
                    {
                        this.IV = string.Empty;
                        this.Key = provider4.ToXmlString(true);
                    }
                    break;
                case EncoderType.XOR:
                    System.Random random = new System.Random();
                    // The mask is in the range 137 to 99999. The upper bound is exclusive.
                    this.random_number = random.Next(0x89, 0x186a0).ToString();
                    break;
            }
        }

        /// <summary>
        /// Applying the same mask twice gives back the original number. This needs GenerateKey(XOR)
        /// first, or parsing random_number fails.
        /// </summary>
        public int XORTransform(int number)
        {
            return (number ^ int.Parse(this.random_number));
        }

        public string Encrypt(EncoderType type, string encrypt)
        {
            string str = string.Empty;
            // Text is encoded as UTF-8, and Decrypt decodes with UTF-8 to match.
            byte[] bytes = Encoding.UTF8.GetBytes(encrypt);
            switch (type)
            {
                case EncoderType.DES:
                    using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider())
                    {
                        byte[] rgbKey = Convert.FromBase64String(this.Key);
                        byte[] rgbIV = Convert.FromBase64String(this.IV);
                        using (MemoryStream stream = new MemoryStream())
                        {
                            using (CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                            {
                                stream2.Write(bytes, 0, bytes.Length);
                                // FlushFinalBlock writes the final padded block. Without it,
                                // ToArray would miss the last bytes.
                                stream2.FlushFinalBlock();
                                str = Convert.ToBase64String(stream.ToArray());
                            }
                        }
                    }
                    break;

                case EncoderType.RC2:
                    using (RC2CryptoServiceProvider provider2 = new RC2CryptoServiceProvider())
                    {
                        byte[] buffer4 = Convert.FromBase64String(this.Key);
                        byte[] buffer5 = Convert.FromBase64String(this.IV);
                        using (MemoryStream stream3 = new MemoryStream())
                        {
                            using (CryptoStream stream4 = new CryptoStream(stream3, provider2.CreateEncryptor(buffer4, buffer5), CryptoStreamMode.Write))
                            {
                                stream4.Write(bytes, 0, bytes.Length);
                                stream4.FlushFinalBlock();
                                str = Convert.ToBase64String(stream3.ToArray());
                            }
                        }
                    }
                    break;

                case EncoderType.TripleDES:
                    using (TripleDESCryptoServiceProvider provider3 = new TripleDESCryptoServiceProvider())
                    {
                        byte[] buffer6 = Convert.FromBase64String(this.Key);
                        byte[] buffer7 = Convert.FromBase64String(this.IV);
                        using (MemoryStream stream5 = new MemoryStream())
                        {
                            using (CryptoStream stream6 = new CryptoStream(stream5, provider3.CreateEncryptor(buffer6, buffer7), CryptoStreamMode.Write))
                            {
                                stream6.Write(bytes, 0, bytes.Length);
                                stream6.FlushFinalBlock();
                                str = Convert.ToBase64String(stream5.ToArray());
                            }
                        }
                    }
                    break;

                case EncoderType.RSA:
                    using (RSACryptoServiceProvider provider4 = new RSACryptoServiceProvider())
                    {
                        provider4.FromXmlString(this.Key);
                        // false selects PKCS#1 v1.5 padding. Input length is limited by the key
                        // size.
                        str = Convert.ToBase64String(provider4.Encrypt(bytes, false));
                    }
                    break;

                case EncoderType.MD5:
                    using (MD5CryptoServiceProvider provider5 = new MD5CryptoServiceProvider())
                    {
                        // The hash is uppercase hex with no separators: 32 characters for MD5, 40
                        // for SHA1. Decrypt has no case for these types.
                        str = BitConverter.ToString(provider5.ComputeHash(bytes)).Replace("-", string.Empty);
                    }
                    break;

                case EncoderType.SHA1:
                    using (System.Security.Cryptography.SHA1CryptoServiceProvider provider6 = new System.Security.Cryptography.SHA1CryptoServiceProvider())
                    {
                        str = BitConverter.ToString(provider6.ComputeHash(bytes)).Replace("-", string.Empty);
                    }
                    break;
            }
            // Types with no case here, such as XOR, return an empty string.
            return str;
        }

        public string Decrypt(EncoderType type, string decrypt)
        {
            string str = string.Empty;
            // The input must be Base64, or Convert throws a FormatException before any type is
            // checked.
            byte[] buffer = Convert.FromBase64String(decrypt);
            switch (type)
            {
            case EncoderType.DES:
                using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider())
                {
                    byte[] rgbKey = Convert.FromBase64String(this.Key);
                    byte[] rgbIV = Convert.FromBase64String(this.IV);
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                        {
                            stream2.Write(buffer, 0, buffer.Length);
                            stream2.FlushFinalBlock();
                            str = Encoding.UTF8.GetString(stream.ToArray());
                        }
                    }
                }
                break;

            case EncoderType.RC2:
                using (RC2CryptoServiceProvider provider2 = new RC2CryptoServiceProvider())
                {
                    byte[] buffer4 = Convert.FromBase64String(this.Key);
                    byte[] buffer5 = Convert.FromBase64String(this.IV);
                    using (MemoryStream stream3 = new MemoryStream())
                    {
                        using (CryptoStream stream4 = new CryptoStream(stream3, provider2.CreateDecryptor(buffer4, buffer5), CryptoStreamMode.Write))
                        {
                            stream4.Write(buffer, 0, buffer.Length);
                            stream4.FlushFinalBlock();
                            str = Encoding.UTF8.GetString(stream3.ToArray());
                        }
                    }
                }
                break;
                    case EncoderType.TripleDES:
                        using (TripleDESCryptoServiceProvider provider3 = new TripleDESCryptoServiceProvider())
                        {
                            byte[] buffer6 = Convert.FromBase64String(this.Key);
                            byte[] buffer7 = Convert.FromBase64String(this.IV);
                            using (MemoryStream stream5 = new MemoryStream())
                            {
                                using (CryptoStream stream6 = new CryptoStream(stream5, provider3.CreateDecryptor(buffer6, buffer7), CryptoStreamMode.Write))
                                {
                                    stream6.Write(buffer, 0, buffer.Length);
                                    stream6.FlushFinalBlock();
                                    str = Encoding.UTF8.GetString(stream5.ToArray());
                                }
                            }
                        }
                        break;

                    case EncoderType.RSA:
                        using (RSACryptoServiceProvider provider4 = new RSACryptoServiceProvider())
                        {
                            provider4.FromXmlString(this.Key);
                            str = Encoding.UTF8.GetString(provider4.Decrypt(buffer, false));
                        }
                        break;
                }
            return str;
        }
    }
}
