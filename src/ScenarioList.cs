/*
 * Defines the object graph that XmlSerializer fills from a scenario XML document and writes back
 * out. A root holds scenario-wide attributes, phases and flat lists of cue elements, and nested
 * wrapper classes group cues per character, effect, camera or audio track. Every class is a plain
 * data holder with public fields and no logic, so reading and writing go entirely through the
 * serializer's attribute mapping. Element and attribute names come from field names, not class
 * names, so the EffectrList type is read from an effectList element and each Move from a move
 * element. Times, positions, rotations and volumes are kept as raw attribute strings, so parsing
 * and defaults are left to whoever consumes these objects. Phase's tap_wait and duration are the
 * only int fields: a missing attribute leaves 0, and text that isn't an integer makes
 * deserialization throw.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The document's root element must be named xmlTagList, or XmlSerializer rejects the input. Root
/// XML attributes map to the string fields below, and each list field takes repeated child elements
/// of the same name directly under the root, with no wrapper element. A missing attribute leaves
/// its string field null, and a missing child element such as fadeList or cameraWorker leaves that
/// object field null, so readers must check before descending.
/// </summary>
[XmlRoot("xmlTagList")]
public class ScenarioList
{
	// フェーズ
	[XmlElement]
	public List<Phase> phase;
	
	// 幕演出
	[XmlElement]
	public List<Fade> fade;
	
	// キャラクター
	[XmlElement]
	public List<Character> character;

	// 役者移動
	[XmlElement]
	public List<Move> move;

	// 役者回転
	[XmlElement]
	public List<Look> look;

	// 役者表示
	[XmlElement]
	public List<Show> show;

	// セリフ
	[XmlElement]
	public List<Speak> speak;

	// アニメーション
	[XmlElement]
	public List<Animate> animate;

	// 感情表現
	[XmlElement]
	public List<Emote> emote;

	// ナレーション
	[XmlElement]
	public List<Narration> narration;

	// カメラワーク
	[XmlElement]
	public List<CameraWork> cameraWork;

	// カメラ視野
	[XmlElement]
	public List<CameraFieldView> cameraFieldView;

	// BGM
	[XmlElement]
	public List<Bgm> bgm;

	// SE
	[XmlElement]
	public List<Se> se;
	
	// オーディオ音量
	[XmlElement]
	public AudioVolumeList audioVolumeList;
	/// <summary>
	/// Volume entries are accepted in two shapes at the root: grouped inside one audioVolumeList
	/// element, which fills the field above, and as loose audioVolume elements, which fill this
	/// list. They are stored separately and nothing here merges them, so a consumer that reads only
	/// one shape ignores the other.
	/// </summary>
	[XmlElement]
	public List<AudioVolume> audioVolume;
	
	// シナリオID
	[XmlAttribute]
	public string id;
	
	// タイトル
	[XmlAttribute]
	public string title;
	
	// 地の文
	[XmlAttribute]
	public string sentence;
	
	/// <summary>舞台タイプ。</summary>
	[XmlAttribute]
	public string stage_type;

	/// <summary>舞台ID。</summary>
	[XmlAttribute]
	public string stage_id;
	
	/// <summary>トップレベル シナリオ用フェードの種類。</summary>
	[XmlAttribute]
	public string topFadeType;
	
	/// <summary>トップレベル シナリオ用フェードの継続時間。</summary>
	[XmlAttribute]
	public string topFadeDuration;
	
	/// <summary>トップレベル 開始時のフェード指定。</summary>
	[XmlAttribute]
	public string from_fade;
	
	/// <summary>トップレベル 終了時のフェード指定。</summary>
	[XmlAttribute]
	public string to_fade;
	
	// フェーズ定義クラス
	public class Phase
	{
		// 再生順
		[XmlAttribute]
		public string no;
		
		/// <summary>Phaseタイプ。</summary>
		[XmlAttribute]
		public string phase_type;
		
		// 画面をタップ可能になるまでの時間
		[XmlAttribute]
		public int tap_wait;
		
		// phase継続時間
		[XmlAttribute]
		public int duration;
		
		/// <summary>舞台タイプ。</summary>
		[XmlAttribute]
		public string stage_type;

		/// <summary>舞台ID。</summary>
		[XmlAttribute]
		public string stage_id;

		// レイヤーにあるFadeList
		[XmlElement]
		public FadeList fadeList;
		
		// レイヤーにあるCharacterList
		[XmlElement]
		public CharacterList characterList;
		
		// レイヤーにあるNarrationList
		[XmlElement]
		public NarrationList narrationList;
		
		// レイヤーにあるCameraWorker
		[XmlElement]
		public CameraWorker cameraWorker;
		
		// レイヤーにあるEffectList
		[XmlElement]
		public EffectrList effectList;
		
		// レイヤーにあるAudioList
		[XmlElement]
		public AudioList audioList;
		
		// レイヤーにあるUniqueList
		[XmlElement]
		public UniqueList uniqueList;
	}
	
	// ユニークなオブジェのリスト定義クラス
	public class UniqueList
	{
		// Uniqueタグ定義オブジェ
		[XmlElement]
		public List<Unique> unique;
	}
	
	// ユニークなオブジェ用タグ定義オブジェ
	public class Unique
	{
		// ユニークなオブジェのID
		[XmlAttribute]
		public string unique_id;
		
		// オブジェのIDを指定する
		[XmlAttribute]
		public string primary_id;
		
		// 配置先を特定する
		[XmlAttribute]
		public string next_use;
		
		// 定義位置
		[XmlAttribute]
		public string default_position;
		
		// 定義回転
		[XmlAttribute]
		public string default_rotation;
		
		// 定義拡大ベクトル
		[XmlAttribute]
		public string default_scale;
		
		// 役者移動タグ
		[XmlElement]
		public MoveList moveList;
	}
	
	// キャラクターリスト用タグ定義オブジェ
	public class CharacterList
	{
		// キャラクタータグ定義オブジェ
		[XmlElement]
		public List<Character> character;
	}
	
	// フェードリスト用タグ定義オブジェ
	public class FadeList
	{
		// フェードタグ定義オブジェ
		[XmlElement]
		public List<Fade> fade;
	}
	
	// エフェクトリスト用タグ定義オブジェ
	public class EffectrList
	{
		// エフェクトタグ定義オブジェ
		[XmlElement]
		public List<Effect> effect;
	}
	
	// フェードエフェクト用タグ定義オブジェ
	public class Fade
	{
		// 種別
		[XmlAttribute]
		public string type;

		// 開始時間
		[XmlAttribute]
		public string start_delay;

		// 経過時間
		[XmlAttribute]
		public string duration;

		// フェードインに掛かる時間
		[XmlAttribute]
		public string fade_in_time;

		// フェードアウトに掛かる時間
		[XmlAttribute]
		public string fade_out_time;

		// 開始時のフェード指定
		[XmlAttribute]
		public string from_fade;

		// 終了時のフェード指定
		[XmlAttribute]
		public string to_fade;
	}
	
	// キャラクター用キャラ定義オブジェ
	public class Character
	{
		// キャラクター固有ID
		[XmlAttribute]
		public string character_id;

		// 使用オブジェのIDを指定する
		[XmlAttribute]
		public string primary_id;
		
		// 次に使用する場所の変更
		[XmlAttribute]
		public string next_use;

		// 定義位置
		[XmlAttribute]
		public string default_position;

		// 定義回転
		[XmlAttribute]
		public string default_rotation;

		// 定義拡大ベクトル
		[XmlAttribute]
		public string default_scale;

		// 役者移動タグ
		[XmlElement]
		public MoveList moveList;

		// 役者回転タグ
		[XmlElement]
		public LookList lookList;

		// 表示切替タグ
		[XmlElement]
		public ShowList showList;

		// セリフタグ
		[XmlElement]
		public SpeakList speakList;

		// アニメーションタグ
		[XmlElement]
		public AnimateList animateList;

		// 感情表現
		[XmlElement]
		public EmoteList emoteList;
	}

	// エフェクト用タグ定義オブジェ
	public class Effect
	{
		// エフェクトタイプ
		[XmlAttribute]
		public string effect_type;

		// エフェクト固有ID
		[XmlAttribute]
		public string effect_id;

		// 定義位置
		[XmlAttribute]
		public string default_position;

		// 定義回転
		[XmlAttribute]
		public string default_rotation;

		// 定義拡大ベクトル
		[XmlAttribute]
		public string default_scale;

		// 役者移動タグ
		[XmlElement]
		public MoveList moveList;
		
		// 役者表示回転
		[XmlElement]
		public LookList lookList;

		// 役者表示タグ
		[XmlElement]
		public ShowList showList;
	}
	
	// カメラワーカー用タグ定義オブジェ
	public class CameraWorker
	{
		// 初期座標位置
		[XmlAttribute]
		public string default_position;

		// 初期座標角度
		[XmlAttribute]
		public string default_rotation;

		// 初期視野
		[XmlAttribute]
		public string default_field_of_view;

		// カメラワーク
		[XmlElement]
		public CameraWorkList cameraWorkList;

		// カメラ視野
		[XmlElement]
		public CameraFieldViewList cameraFieldViewList;
	}
	
	// オーディオ用タグ定義オブジェ
	public class AudioList
	{
		// BGM
		[XmlElement]
		public List<BgmList> bgmList;

		// SE
		[XmlElement]
		public List<SeList> seList;
	}
	
	// 役者移動タグ用定義オブジェ
	public class MoveList
	{
		/// <summary>
		/// Matches a moveList element whose move children fill this list in document order.
		/// Character, Unique and Effect all reuse this shape, so a move entry looks the same
		/// wherever it is nested.
		/// </summary>
		[XmlElement]
		public List<Move> move;
	}
	
	// 役者表示回転タグ用定義オブジェ
	public class LookList
	{
		/// <summary>
		/// Same pattern for lookList and look. Look declares no type attribute, unlike Move, so a
		/// type attribute written on a look element is skipped as unknown.
		/// </summary>
		[XmlElement]
		public List<Look> look;
	}
	
	// 表示切替タグ用定義オブジェ
	public class ShowList
	{
		/// <summary>
		/// Holds the show children of a showList, used by both Character and Effect.
		/// </summary>
		[XmlElement]
		public List<Show> show;
	}
	
	// セリフタグ用定義オブジェ
	public class SpeakList
	{
		/// <summary>
		/// Holds speak children in document order; speak_order and next_order stay as written
		/// strings, so any ordering by those values happens outside these classes.
		/// </summary>
		[XmlElement]
		public List<Speak> speak;
	}
	
	// アニメーションタグ定義オブジェ
	public class AnimateList
	{
		/// <summary>
		/// Holds the animate children of an animateList.
		/// </summary>
		[XmlElement]
		public List<Animate> animate;
	}
	
	// 感情表現 定義オブジェ
	public class EmoteList
	{
		// 定義位置
		[XmlAttribute]
		public string default_position;

		/// <summary>
		/// Unlike the other wrappers, emoteList has its own default_position attribute, set once on
		/// the wrapper rather than on each emote; the emote children fill this list.
		/// </summary>
		[XmlElement]
		public List<Emote> emote;
	}
	
	// ナレーション
	public class NarrationList
	{
		// ナレーションタグ
		[XmlElement]
		public List<Narration> narration;
	}
	
	// カメラワークタグ用定義オブジェ
	public class CameraWorkList
	{
		/// <summary>
		/// Holds cameraWork children inside cameraWorker, each with from_vector and to_vector
		/// strings and a type.
		/// </summary>
		[XmlElement]
		public List<CameraWork> cameraWork;
	}

	// カメラ視野タグ用定義オブジェ
	public class CameraFieldViewList
	{
		/// <summary>
		/// Holds cameraFieldView children; the camera's starting field of view is on
		/// CameraWorker.default_field_of_view instead.
		/// </summary>
		[XmlElement]
		public List<CameraFieldView> cameraFieldView;
	}
	
	// BGMタグ用定義オブジェ
	public class BgmList
	{
		/// <summary>
		/// AudioList keeps a list of BgmList, so one audioList may contain several bgmList
		/// elements, each with its own bgm children; reaching every Bgm means walking both levels.
		/// </summary>
		[XmlElement]
		public List<Bgm> bgm;
	}
	
	// SEタグ用定義オブジェ
	public class SeList
	{
		/// <summary>
		/// Same two-level shape for sound effects: several seList elements under audioList, each
		/// holding se children. Se has no next_use attribute, unlike Bgm.
		/// </summary>
		[XmlElement]
		public List<Se> se;
	}
	
	// 役者移動タグ定義オブジェ
	public class Move
	{
		// タイプ
		[XmlAttribute]
		public string type;
		
		// 再生終了時の行動
		[XmlAttribute]
		public string wrap_mode;

		// 開始時間
		[XmlAttribute]
		public string start_delay;

		// 経過時間
		[XmlAttribute]
		public string duration;

		// 移動経過時間
		[XmlAttribute]
		public string move_duration;

		// 開始位置
		[XmlAttribute]
		public string from_position;

		// 終了位置
		[XmlAttribute]
		public string to_position;
	}
	
	// 役者表示回転タグ定義オブジェ
	public class Look
	{
		// 再生終了時の行動
		[XmlAttribute]
		public string wrap_mode;

		// 開始時間
		[XmlAttribute]
		public string start_delay;

		// 経過時間
		[XmlAttribute]
		public string duration;

		// 開始回転
		[XmlAttribute]
		public string from_position;

		//終了回転
		[XmlAttribute]
		public string to_position;
	}
	
	// 役者表示切替タグ定義オブジェ
	public class Show
	{
		/// タイプ。
		[XmlAttribute]
		public string show_type;

		// 開始時間
		[XmlAttribute]
		public string start_delay;

		// 表示時間
		[XmlAttribute]
		public string active_time;
	}
	
	//セリフタグ用定義オブジェ
	public class Speak
	{
		// 再生順
		[XmlAttribute]
		public string speak_order;
		
		// 次のセリフ番号
		[XmlAttribute]
		public string next_order;
		
		// セリフ種別
		[XmlAttribute]
		public string speak_type;

		// 開始遅延
		[XmlAttribute]
		public string start_delay;

		// 表示時間
		[XmlAttribute]
		public string active_time;

		// ダイアログ種別
		[XmlAttribute]
		public string dialogue_type;
		
		// セリフ本文
		[XmlAttribute]
		public string sentence;
	}
	
	// アニメーションタグ定義オブジェ
	public class Animate
	{
		// アニメーション種別
		[XmlAttribute]
		public string animate_type;

		// wrapmode
		[XmlAttribute]
		public string wrap_mode;
	  
		// 開始時間
		[XmlAttribute]
		public string start_delay;

		// 表示時間
		[XmlAttribute]
		public string active_time;
	}
	
	// 感情表現 定義オブジェ
	public class Emote
	{
		// 遅延時間
		[XmlAttribute]
		public string start_delay;

		// 持続時間
		[XmlAttribute]
		public string active_time;

		// タイプ
		[XmlAttribute]
		public string emote_type;

		// タイプのベース
		[XmlAttribute]
		public string emote_base_type;
	}

	// ナレーションタグ定義オブジェ
	public class Narration
	{
		// 再生順。
		[XmlAttribute]
		public string speak_order;

		// 開始遅延
		[XmlAttribute]
		public string start_delay;

		// 表示時間
		[XmlAttribute]
		public string active_time;

		// ダイアログ種別
		[XmlAttribute]
		public string dialogue_type;
		
		// ナレーション本文
		[XmlAttribute]
		public string sentence;
	}
	
	// カメラワークタグ定義オブジェ
	public class CameraWork
	{
		// モード
		[XmlAttribute]
		public string type;

		// 開始遅延時間カウント
		[XmlAttribute]
		public string start_delay;

		// 動作所要時間
		[XmlAttribute]
		public string duration;

		// 開始ベクトル
		[XmlAttribute]
		public string from_vector;

		// 終了ベクトル
		[XmlAttribute]
		public string to_vector;
	}
	
	// カメラ視野タグ定義オブジェ
	public class CameraFieldView
	{
		// 開始遅延時間カウント
		[XmlAttribute]
		public string start_delay;

		// 動作所用時間
		[XmlAttribute]
		public string duration;

		// 開始値
		[XmlAttribute]
		public string from_params;

		// 終了値
		[XmlAttribute]
		public string to_params;
	}
	
	// BGMタグ定義オブジェ
	public class Bgm
	{
		// 種別
		[XmlAttribute]
		public string type;

		// 配置先を特定する
		[XmlAttribute]
		public string next_use;

		// 定義音量
		[XmlAttribute]
		public string default_volume;

		// 開始時間
		[XmlAttribute]
		public string start_delay;

		// 経過時間
		[XmlAttribute]
		public string duration;

		//音量調整タグ
		[XmlElement]
		public AudioVolumeList audioVolumeList;
	}
	
	// SEタグ定義オブジェ
	public class Se
	{
		// 種別
		[XmlAttribute]
		public string type;

		// 定義音量
		[XmlAttribute]
		public string default_volume;

		// 開始時間
		[XmlAttribute]
		public string start_delay;

		// 経過時間
		[XmlAttribute]
		public string duration;

		//音量調整タグ
		[XmlElement]
		public AudioVolumeList audioVolumeList;
	}
	
	// オーディオ音量タグ用定義オブジェ
	public class AudioVolumeList
	{
		/// <summary>
		/// Volume wrapper shared by the root, each Bgm and each Se; its audioVolume children hold
		/// from_volume and to_volume strings together with start_delay and duration.
		/// </summary>
		[XmlElement]
		public List<AudioVolume> audioVolume;
	}
	
	// オーディオ音量タグ定義オブジェ
	public class AudioVolume
	{
		// 開始時間
		[XmlAttribute]
		public string start_delay;

		// 経過時間
		[XmlAttribute]
		public string duration;

		// 開始音量
		[XmlAttribute]
		public string from_volume;

		// 終了音量
		[XmlAttribute]
		public string to_volume;
	}
}
