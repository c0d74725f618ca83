using System;
using System.Security.Cryptography;
using System.Text;

namespace Resources
{
	public class clsStringEncryption
	{
		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Returns the md5 sum of the UTF-8 bytes of the text as 32 lower case hex digits
		//' -------------------------------------------------------------------------------------
		public string GetMd5Sum(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				StringBuilder hex = new StringBuilder();
				foreach (byte b in hash)
					hex.Append(b.ToString("x2"));
				return hex.ToString();
			}
		}
	}
}
