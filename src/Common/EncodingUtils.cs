using System.Security.Cryptography;
using System.Text;

namespace Hitori.Common
{
	public static class EncodingUtils
	{
		/// <summary>
		/// AES with the key and IV derived from the password and salt, so the same input always
		/// gives the same output.
		/// </summary>
		public static byte[] Encode(byte[] data, string password, string salt)
		{
			using (var derived = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(salt)))
			using (Aes aes = Aes.Create())
			{
				aes.Key = derived.GetBytes(32);
				aes.IV = derived.GetBytes(16);
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					return encryptor.TransformFinalBlock(data, 0, data.Length);
				}
			}
		}
	}
}
