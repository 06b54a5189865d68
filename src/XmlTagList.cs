using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// チュートリアル演出XMLのタグ定義
/// &lt;xmlTagList&gt;&lt;phase no="1" phase_type="0" tap_wait="0" duration="3"&gt;&lt;characterList&gt;&lt;character character_id="..."&gt;&lt;speakList&gt;&lt;speak .../&gt;
/// </summary>
[XmlRoot("xmlTagList")]
public class XmlTagList
{
	// フェーズ
	[XmlElement]
	public List<Phase> phase = new List<Phase> ();

	// フェーズ定義オブジェ
	public class Phase
	{
		// 再生順
		[XmlAttribute]
		public string no;

		// Phaseタイプ（1:タップ待ち）
		[XmlAttribute]
		public string phase_type;

		// 画面をタップ可能になるまでの時間
		[XmlAttribute]
		public int tap_wait;

		// phase継続時間
		[XmlAttribute]
		public int duration;

		// 演出キャラクター
		[XmlElement]
		public CharacterList characterList = new CharacterList ();
	}

	// キャラクター一覧
	public class CharacterList
	{
		[XmlElement]
		public List<Character> character = new List<Character> ();
	}

	// キャラクター定義オブジェ
	public class Character
	{
		// キャラクターID
		[XmlAttribute]
		public string character_id;

		// 配置番号
		[XmlAttribute]
		public string primary_id;

		// 次に使う番号
		[XmlAttribute]
		public string next_use;

		// セリフ一覧
		[XmlElement]
		public SpeakList speakList;
	}

	// セリフ一覧
	public class SpeakList
	{
		[XmlElement]
		public List<Speak> speak = new List<Speak> ();
	}

	// セリフ定義オブジェ
	public class Speak
	{
		// 再生順
		[XmlAttribute]
		public string speak_order;

		// 次のセリフ番号
		[XmlAttribute]
		public string next_order;

		// セリフ種別（0:表示しない）
		[XmlAttribute]
		public string speak_type;

		// 開始遅延
		[XmlAttribute]
		public string start_delay;

		// 表示時間
		[XmlAttribute]
		public string active_time;

		// ダイアログ種別（event / h_l / h_r / l_l / l_r）
		[XmlAttribute]
		public string dialogue_type;

		// セリフ表示中に送るイベント名
		[XmlAttribute]
		public string event_phase_name;

		// セリフ本文
		[XmlAttribute]
		public string sentence;
	}
}
