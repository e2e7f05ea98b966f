/*
 * Puts the .NET symmetric ciphers, RSA and two hash functions behind one switch on EncoderType,
 * and passes everything as strings. GenerateKey fills the shared Key and IV properties with Base64
 * text, or with key XML for RSA. Encrypt and Decrypt read those same properties, so for DES, RC2,
 * TripleDES and RSA, GenerateKey or an assignment of a matching Key and IV must come first, and
 * both directions must use the same type. Ciphertext travels as Base64 and hashes come out as
 * uppercase hex. XOR keeps a separate random_number that only XORTransform uses.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Encoders
{
    public class Encoder
    {
        /// <summary>
        /// Base64 of the symmetric key bytes, or for RSA the full key pair as XML; its format must
        /// match the EncoderType passed to Encrypt and Decrypt.
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// Base64 of the initialization vector; set to an empty string for RSA, which does not use
        /// it.
        /// </summary>
        public string IV { get; set; }
        /// <summary>
        /// Decimal text of the XOR mask, written only by GenerateKey with EncoderType.XOR.
        /// </summary>
        public string random_number { get; set; }

        /// <summary>
        /// Each symmetric branch generates a fresh random IV and key from a short-lived provider,
        /// so key sizes are the provider defaults. Calling it again replaces the previous values,
        /// and data encrypted with them can no longer be decrypted by this instance. Types without
        /// a case here, such as MD5, leave every property untouched.
        /// </summary>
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
                    using (RC2CryptoServiceProvider provider = new RC2CryptoServiceProvider())
                    {
                        provider.GenerateIV();
                        this.IV = Convert.ToBase64String(provider.IV);
                        provider.GenerateKey();
                        this.Key = Convert.ToBase64String(provider.Key);
                    }
                    break;
                case EncoderType.TripleDES:
                    using (TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider())
                    {
                        provider.GenerateIV();
                        this.IV = Convert.ToBase64String(provider.IV);
                        provider.GenerateKey();
                        this.Key = Convert.ToBase64String(provider.Key);
                    }
                    break;
                case EncoderType.RSA:
                    using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider())
                    {
                        this.IV = string.Empty;
                        // ToXmlString(true) includes the private parameters, so this one string
                        // lets both Encrypt and Decrypt work.
                        this.Key = provider.ToXmlString(true);
                    }
                    break;
                case EncoderType.XOR:
                    System.Random random = new System.Random();
                    // Next has an exclusive upper bound, so the mask falls between 137 and 99999
                    // inclusive.
                    this.random_number = random.Next(0x89, 0x186a0).ToString();
                    break;
            }
        }

        /// <summary>
        /// Parses random_number on every call, so it throws if GenerateKey(XOR) has not run first.
        /// Applying the transform twice with the same mask returns the original number, e.g. 5 ^ 3
        /// = 6 and 6 ^ 3 = 5.
        /// </summary>
        public int XORTransform(int number)
        {
            return (number ^ int.Parse(this.random_number));
        }

        public string Encrypt(EncoderType type, string encrypt)
        {
            string str = string.Empty;
            // The text is encoded as UTF-8 before any branch runs; a type with no case here, such
            // as XOR, returns an empty string.
            byte[] bytes = Encoding.UTF8.GetBytes(encrypt);
            switch (type)
            {
                case EncoderType.DES:
                    using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider())
                    {
                        byte[] rgbKey = Convert.FromBase64String(this.Key);
                        byte[] rgbIV = Convert.FromBase64String(this.IV);
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            // FlushFinalBlock must run before ToArray so the last padded block
                            // reaches the memory stream; reading earlier would drop it. RC2 and
                            // TripleDES repeat the same pattern.
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, provider.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(bytes, 0, bytes.Length);
                                cryptoStream.FlushFinalBlock();
                                str = Convert.ToBase64String(memoryStream.ToArray());
                            }
                        }
                    }
                    break;

                case EncoderType.RC2:
                    using (RC2CryptoServiceProvider provider = new RC2CryptoServiceProvider())
                    {
                        byte[] rgbKey = Convert.FromBase64String(this.Key);
                        byte[] rgbIV = Convert.FromBase64String(this.IV);
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, provider.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(bytes, 0, bytes.Length);
                                cryptoStream.FlushFinalBlock();
                                str = Convert.ToBase64String(memoryStream.ToArray());
                            }
                        }
                    }
                    break;

                case EncoderType.TripleDES:
                    using (TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider())
                    {
                        byte[] rgbKey = Convert.FromBase64String(this.Key);
                        byte[] rgbIV = Convert.FromBase64String(this.IV);
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, provider.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(bytes, 0, bytes.Length);
                                cryptoStream.FlushFinalBlock();
                                str = Convert.ToBase64String(memoryStream.ToArray());
                            }
                        }
                    }
                    break;

                case EncoderType.RSA:
                    using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider())
                    {
                        // Loads the key pair from Key and encrypts with PKCS#1 v1.5 padding (the
                        // false argument), which limits the input to the key size in bytes minus
                        // 11.
                        provider.FromXmlString(this.Key);
                        str = Convert.ToBase64String(provider.Encrypt(bytes, false));
                    }
                    break;

                case EncoderType.MD5:
                    using (MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider())
                    {
                        // The hash branches ignore Key and IV and return the digest as uppercase
                        // hex without separators; hashes cannot be reversed, so Decrypt has no
                        // matching cases.
                        str = BitConverter.ToString(provider.ComputeHash(bytes)).Replace("-", string.Empty);
                    }
                    break;

                case EncoderType.SHA1:
                    using (System.Security.Cryptography.SHA1CryptoServiceProvider provider = new System.Security.Cryptography.SHA1CryptoServiceProvider())
                    {
                        str = BitConverter.ToString(provider.ComputeHash(bytes)).Replace("-", string.Empty);
                    }
                    break;
            }
            return str;
        }

        public string Decrypt(EncoderType type, string decrypt)
        {
            string str = string.Empty;
            // The input is Base64-decoded before the switch, so malformed text throws
            // FormatException even for types Decrypt does not handle, and those types then return
            // an empty string.
            byte[] buffer = Convert.FromBase64String(decrypt);
            switch (type)
            {
            case EncoderType.DES:
                using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider())
                {
                    byte[] rgbKey = Convert.FromBase64String(this.Key);
                    byte[] rgbIV = Convert.FromBase64String(this.IV);
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // Decryption also writes through a CryptoStream. FlushFinalBlock strips
                        // the padding, and a Key or IV that differs from the one used to encrypt
                        // typically fails here with a CryptographicException.
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, provider.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(buffer, 0, buffer.Length);
                            cryptoStream.FlushFinalBlock();
                            str = Encoding.UTF8.GetString(memoryStream.ToArray());
                        }
                    }
                }
                break;

            case EncoderType.RC2:
                using (RC2CryptoServiceProvider provider = new RC2CryptoServiceProvider())
                {
                    byte[] rgbKey = Convert.FromBase64String(this.Key);
                    byte[] rgbIV = Convert.FromBase64String(this.IV);
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, provider.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(buffer, 0, buffer.Length);
                            cryptoStream.FlushFinalBlock();
                            str = Encoding.UTF8.GetString(memoryStream.ToArray());
                        }
                    }
                }
                break;
                    case EncoderType.TripleDES:
                        using (TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider())
                        {
                            byte[] rgbKey = Convert.FromBase64String(this.Key);
                            byte[] rgbIV = Convert.FromBase64String(this.IV);
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, provider.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                                {
                                    cryptoStream.Write(buffer, 0, buffer.Length);
                                    cryptoStream.FlushFinalBlock();
                                    str = Encoding.UTF8.GetString(memoryStream.ToArray());
                                }
                            }
                        }
                        break;

                    case EncoderType.RSA:
                        using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider())
                        {
                            // Needs the private parameters in Key, which GenerateKey(RSA)
                            // supplies; the padding mode must match Encrypt, so false is passed
                            // here too.
                            provider.FromXmlString(this.Key);
                            str = Encoding.UTF8.GetString(provider.Decrypt(buffer, false));
                        }
                        break;
                }
            return str;
        }
    }
}
