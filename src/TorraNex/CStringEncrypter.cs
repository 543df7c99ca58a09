/*
 * Encrypts strings to Base64 text and back, using Rijndael in CBC mode with a 256-bit key derived
 * from a pass phrase and one initialization vector shared by every call. Encrypt and Decrypt must
 * use the same pass phrase, key size and vector, and Decrypt expects exactly the text Encrypt
 * produces.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TorraNex
{
	public static class CStringEncrypter
	{
        /// <summary>
        /// Key length in bits; divided by 8, it gives the 32 key bytes requested from the
        /// derivation.
        /// </summary>
        private const int keysize = 256;

		/// <summary>
		/// The same vector is used on every call, so a given plain text and pass phrase always
		/// encrypt to the same output. Its 16 ASCII bytes match the 128-bit block size.
		/// </summary>
		private static readonly byte[] initVectorBytes = Encoding.ASCII.GetBytes ("tub942ji3412h9u2");

        public static string Encrypt (string plainText, string passPhrase)
		{
			byte[] plainTextBytes = Encoding.UTF8.GetBytes (plainText);
			// With a null salt, the key depends on the pass phrase alone.
			using (PasswordDeriveBytes password = new PasswordDeriveBytes (passPhrase, null)) {
				byte[] keyBytes = password.GetBytes (keysize / 8);
				using (RijndaelManaged symmetricKey = new RijndaelManaged ()) {
					symmetricKey.Mode = CipherMode.CBC;
					using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor (keyBytes, initVectorBytes)) {
						using (MemoryStream memoryStream = new MemoryStream ()) {
							using (CryptoStream cryptoStream = new CryptoStream (memoryStream, encryptor, CryptoStreamMode.Write)) {
								cryptoStream.Write (plainTextBytes, 0, plainTextBytes.Length);
								// FlushFinalBlock pads and writes the last block before the memory
								// stream is read; without it, the output would lack that block.
								cryptoStream.FlushFinalBlock ();
								return Convert.ToBase64String (memoryStream.ToArray ());
							}
						}
					}
				}
			}
        }

        public static string Decrypt (string cipherText, string passPhrase)
		{
			// Input that isn't valid Base64 throws FormatException before any decryption.
			byte[] cipherTextBytes = Convert.FromBase64String (cipherText);
			using (PasswordDeriveBytes password = new PasswordDeriveBytes (passPhrase, null)) {
				byte[] keyBytes = password.GetBytes (keysize / 8);
				using (RijndaelManaged symmetricKey = new RijndaelManaged ()) {
					symmetricKey.Mode = CipherMode.CBC;
					using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes)) {
						using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes)) {
							using (CryptoStream cryptoStream = new CryptoStream (memoryStream, decryptor, CryptoStreamMode.Read)) {
								// The plain text is never longer than the cipher text, so this
								// buffer is large enough. ReadAtLeast with throwOnEndOfStream
								// false stops at the end of the stream and returns the real count,
								// which trims the unused tail.
								byte[] plainTextBytes = new byte[cipherTextBytes.Length];
								int decryptedByteCount = cryptoStream.ReadAtLeast (plainTextBytes, plainTextBytes.Length, false);
								return Encoding.UTF8.GetString (plainTextBytes, 0, decryptedByteCount);
							}
						}
					}
				}
			}
        }
    }
}
