/*
 * Hash and encryption helpers for building the auth key; both treat null input as an empty string
 * and encode text as UTF-8.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 認証キー作成用の暗号ユーティリティ
/// </summary>
public static class CryptUtils
{
	/// <summary> 文字列のMD5ハッシュ（小文字16進） </summary>
	public static string GetMd5Hash (string _text)
	{
		using (MD5 md5 = MD5.Create ()) {
			byte[] hash = md5.ComputeHash (Encoding.UTF8.GetBytes (_text ?? string.Empty));
			StringBuilder builder = new StringBuilder ();
			foreach (byte b in hash) {
				// "x2" writes two lowercase hex digits per byte, so the 16-byte MD5 becomes 32
				// characters.
				builder.Append (b.ToString ("x2"));
			}
			return builder.ToString ();
		}
	}

	/// <summary> 文字列をRSA公開鍵（XML形式）で暗号化してBase64にする </summary>
	public static string RsaCrypt (string _text, string _public_key_xml)
	{
		using (RSA rsa = RSA.Create ()) {
			rsa.FromXmlString (_public_key_xml);
			// PKCS#1 v1.5 padding limits the input to the key size minus 11 bytes, for example 245
			// bytes for a 2048-bit key.
			byte[] encrypted = rsa.Encrypt (Encoding.UTF8.GetBytes (_text ?? string.Empty), RSAEncryptionPadding.Pkcs1);
			return Convert.ToBase64String (encrypted);
		}
	}
}
