/*
 * Turns an XML string into an object of type T with XmlSerializer, keeping only significant
 * whitespace, normalizing text and leaving no XmlResolver for external resources.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class ScenarioXmlDeserializer
{
	/**
	 * XML ファイルを DeserializeXml クラスに読み込む。
	 */
	public static T DeserializeXml<T> (string _xml_string) where T : class
	{
		StringReader reader = new StringReader(_xml_string);
		XmlTextReader xml_reader = new XmlTextReader(reader);
		xml_reader.WhitespaceHandling = WhitespaceHandling.Significant;
		xml_reader.Normalization = true;
		xml_reader.XmlResolver = null;
		XmlSerializer xml_serializer = new XmlSerializer(typeof(T));
		return (T)xml_serializer.Deserialize(xml_reader);
	}
}
