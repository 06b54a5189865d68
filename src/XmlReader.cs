/*
 * Deserializes an XML string into T with XmlSerializer, returning null when the input string is
 * null.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;


public class XmlReader
{
	//文字列からオブジェクト生成
	public static T LoadFromXml<T> (string _xml)where T:class
	{	
	if(_xml == null ){
		return default(T);
	}
		// XML文字列読み込み ストリーム作成
		StringReader xmlReader = new StringReader (_xml);

		// XML Bind  型指定でシリアライザ作成
		XmlSerializer serializer = new XmlSerializer (typeof(T));
		
		// XMLパース　デシリアライズして返す
		return (T)serializer.Deserialize (xmlReader);

	}
}
