using System.Security.Cryptography;
using System.Text;

public static class Preloader {

	public static string GetMD5HashString(string str) {
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str));
		StringBuilder result = new StringBuilder();
		foreach (byte b in hash)
			result.Append(b.ToString("x2"));
		return result.ToString();
	}
}
