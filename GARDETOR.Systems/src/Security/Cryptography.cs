using System;
using System.Security.Cryptography;
using System.Text;

namespace GARDETOR.Systems.Security
{
	public class Cryptography
	{
		/// <summary>
		/// MD5 of the UTF-8 bytes of s, as lower-case hex.
		/// </summary>
		public string MD5Hash(string s)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s));
				StringBuilder sb = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash) sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}
	}
}
