/*
 * Encrypts and decrypts strings with Rijndael, using a key that PBKDF2 (Rfc2898DeriveBytes)
 * derives from a shared secret and a fixed salt. Encrypt writes a 4-byte IV length, then the IV,
 * then the ciphertext, and Base64-encodes the whole. Decrypt reads that prefix back through
 * ReadInitializationVector before decrypting the rest. A null or empty argument throws
 * ArgumentNullException, and finally blocks clear the Rijndael object.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class RijndaelCipher
{
	/// <summary>
	/// Both methods share this fixed salt, so one secret always derives the same key.
	/// </summary>
	private static byte[] salt = Encoding.ASCII.GetBytes(StringTable.a(105435));

	public static string Encrypt(string plainText, string sharedSecret)
	{
		if (string.IsNullOrEmpty(plainText))
		{
			throw new ArgumentNullException(StringTable.a(105283));
		}
		if (string.IsNullOrEmpty(sharedSecret))
		{
			throw new ArgumentNullException(StringTable.a(105333));
		}
		string text = null;
		RijndaelManaged rijndaelManaged = null;
		try
		{
			Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(sharedSecret, salt);
			rijndaelManaged = new RijndaelManaged();
			// KeySize is in bits, so the default of 256 takes 32 derived bytes.
			rijndaelManaged.Key = rfc2898DeriveBytes.GetBytes(rijndaelManaged.KeySize / 8);
			ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor(rijndaelManaged.Key, rijndaelManaged.IV);
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// BitConverter uses machine byte order, and Decrypt reads it back the same way;
				// with a 128-bit block this writes 16, then the 16 IV bytes.
				memoryStream.Write(BitConverter.GetBytes(rijndaelManaged.IV.Length), 0, 4);
				memoryStream.Write(rijndaelManaged.IV, 0, rijndaelManaged.IV.Length);
				using (CryptoStream stream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
				{
					// Disposing the writer closes the CryptoStream, which flushes the final padded
					// block. ToArray still works after the MemoryStream closes.
					using (StreamWriter streamWriter = new StreamWriter(stream))
					{
						streamWriter.Write(plainText);
					}
				}
				text = Convert.ToBase64String(memoryStream.ToArray());
			}
			return text;
		}
		finally
		{
			if (rijndaelManaged != null)
			{
				rijndaelManaged.Clear();
			}
		}
	}

	public static string Decrypt(string cipherText, string sharedSecret)
	{
		if (string.IsNullOrEmpty(cipherText))
		{
			throw new ArgumentNullException(StringTable.a(105336));
		}
		if (string.IsNullOrEmpty(sharedSecret))
		{
			throw new ArgumentNullException(StringTable.a(105333));
		}
		RijndaelManaged rijndaelManaged = null;
		string result = null;
		try
		{
			Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(sharedSecret, salt);
			byte[] buffer = Convert.FromBase64String(cipherText);
			using (MemoryStream stream = new MemoryStream(buffer))
			{
				rijndaelManaged = new RijndaelManaged();
				rijndaelManaged.Key = rfc2898DeriveBytes.GetBytes(rijndaelManaged.KeySize / 8);
				// Reading the prefix first leaves the stream at the ciphertext when the
				// CryptoStream wraps it.
				rijndaelManaged.IV = ReadInitializationVector(stream);
				using (CryptoStream stream2 = new CryptoStream(stream, rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV), CryptoStreamMode.Read))
				{
					using (StreamReader streamReader = new StreamReader(stream2))
					{
						result = streamReader.ReadToEnd();
					}
				}
			}
		}
		finally
		{
			if (rijndaelManaged != null)
			{
				rijndaelManaged.Clear();
			}
		}
		return result;
	}

	private static byte[] ReadInitializationVector(System.IO.Stream source)
	{
		byte[] array = new byte[4];
		byte[] array2 = array;
		// A short read means the input is too small to hold the 4-byte length prefix.
		if (source.Read(array2, 0, array2.Length) != array.Length)
		{
			throw new SystemException(StringTable.a(105325));
		}
		// The prefix sizes the IV buffer, and a shorter remainder than that size is rejected
		// below.
		byte[] array3 = new byte[BitConverter.ToInt32(array2, 0)];
		if (source.Read(array3, 0, array3.Length) != array3.Length)
		{
			throw new SystemException(StringTable.a(105400));
		}
		return array3;
	}
}
