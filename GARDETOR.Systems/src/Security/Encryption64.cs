using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GARDETOR.Systems.Security
{
	/// <summary>
	/// TripleDES over UTF-8 text, Base64 out. The cipher key is the MD5 of the key string; each
	/// value starts with its own random IV. A value decrypts only with the key it was encrypted
	/// with: with another key (or a text that is no such value) Decrypt gives an empty string.
	/// </summary>
	public class Encryption64
	{
		private static TripleDES cipher_(string key)
		{
			TripleDES des = TripleDES.Create();
			using (MD5 md5 = MD5.Create())
			{
				des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
			}
			des.Mode = CipherMode.CBC;
			des.Padding = PaddingMode.PKCS7;
			return des;
		}

		public string Encrypt(string value, string key)
		{
			using (TripleDES des = cipher_(key))
			{
				des.GenerateIV();
				byte[] plain = Encoding.UTF8.GetBytes(value);
				using (MemoryStream ms = new MemoryStream())
				{
					ms.Write(des.IV, 0, des.IV.Length);
					using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
					{
						cs.Write(plain, 0, plain.Length);
					}
					return Convert.ToBase64String(ms.ToArray());
				}
			}
		}

		public string Decrypt(string value, string key)
		{
			try
			{
				byte[] data = Convert.FromBase64String(value);
				using (TripleDES des = cipher_(key))
				{
					byte[] iv = new byte[des.BlockSize / 8];
					if (data.Length <= iv.Length) return string.Empty;
					Array.Copy(data, iv, iv.Length);
					des.IV = iv;
					using (ICryptoTransform t = des.CreateDecryptor())
					{
						byte[] plain = t.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
						return Encoding.UTF8.GetString(plain);
					}
				}
			}
			catch (FormatException)
			{
				return string.Empty;
			}
			catch (CryptographicException)
			{
				return string.Empty;
			}
		}
	}
}
