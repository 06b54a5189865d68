/*
 * Loads a TextAsset from Resources and deserializes its text into T with XmlSerializer; a missing
 * asset gives null, while malformed XML makes Deserialize throw.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// アプリに同梱したXML（Resources の TextAsset）をオブジェクトにする
/// </summary>
public class XmlReaderLocal
{
	/// <summary> Resources 内のパス（拡張子なし）のXMLを読み込む。無ければ null </summary>
	public static T LoadFromXml<T> (string _path) where T : class
	{
		TextAsset text_asset = Resources.Load (_path, typeof(TextAsset)) as TextAsset;
		if (text_asset == null) {
			return null;
		}
		XmlSerializer serializer = new XmlSerializer (typeof(T));
		return (T)serializer.Deserialize (new StringReader (text_asset.text));
	}
}
