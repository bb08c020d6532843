/*
 * Encrypts a string under a password into Base64 and reverses it. Both methods derive a 32-byte
 * key and a 16-byte IV with PasswordDeriveBytes, so only the same password recovers the text. A
 * null or empty input or password gives null instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class PasswordCipher
{
	public static string Encrypt(string plainText, string password)
	{
		if (string.IsNullOrEmpty(plainText) || string.IsNullOrEmpty(password))
		{
			return null;
		}
		// The salt is the ASCII digits of the password length; for example, a 7-character password
		// gives the one-byte salt "7".
		byte[] bytes = Encoding.ASCII.GetBytes(password.Length.ToString());
		PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(password, bytes);
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		ICryptoTransform transform = rijndaelManaged.CreateEncryptor(passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
		// UTF-16 here must match the Encoding.Unicode decoding in Decrypt.
		byte[] bytes2 = Encoding.Unicode.GetBytes(plainText);
		cryptoStream.Write(bytes2, 0, bytes2.Length);
		cryptoStream.FlushFinalBlock();
		cryptoStream.Close();
		byte[] array = memoryStream.ToArray();
		memoryStream.Close();
		return Convert.ToBase64String(array);
	}

	public static string Decrypt(string cipherText, string password)
	{
		if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
		{
			return null;
		}
		byte[] array = Convert.FromBase64String(cipherText);
		// Padding keeps the plaintext no longer than the ciphertext, so this buffer is large
		// enough.
		byte[] buffer = new byte[array.Length];
		byte[] bytes = Encoding.ASCII.GetBytes(password.Length.ToString());
		PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(password, bytes);
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		ICryptoTransform transform = rijndaelManaged.CreateDecryptor(passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
		MemoryStream stream = new MemoryStream(array);
		CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Read);
		int num = 0;
		try
		{
			num = cryptoStream.Read(buffer, 0, buffer.Length);
			cryptoStream.Dispose();
		}
		catch (CryptographicException)
		{
		}
		finally
		{
			stream.Dispose();
		}
		transform.Dispose();
		passwordDeriveBytes.Reset();
		rijndaelManaged.Clear();
		// Zero covers both a failed decrypt and output with no bytes.
		if (num == 0)
		{
			return null;
		}
		return Encoding.Unicode.GetString(buffer, 0, num);
	}
}
