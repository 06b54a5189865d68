/*
 * Expands a gzip-compressed byte array into a UTF-8 string by chaining memory, gzip and reader
 * streams, which the using blocks dispose in reverse order.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// gzip圧縮されたレスポンスの展開
/// </summary>
public static class DecompressLibrary
{
	public static string Decompress (byte[] _data)
	{
		using (MemoryStream input = new MemoryStream (_data))
		using (GZipStream gzip = new GZipStream (input, CompressionMode.Decompress))
		using (StreamReader reader = new StreamReader (gzip, Encoding.UTF8)) {
			return reader.ReadToEnd ();
		}
	}
}
