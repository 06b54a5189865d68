/*
 * Plays background music on one AudioSource and sound effects on another, loading clips from
 * downloaded bundles by ID. The enum overloads turn BGM_TYPE or SE_TYPE into an ID through the
 * lookup tables and then call the string overloads. playing_bgm_id remembers the current track so
 * that a repeated request does not restart it, and StopAllAudio clears it.
 */
using UnityEngine;

/// <summary>
/// BGM・効果音の再生 (StaticManager の部品)。音はダウンロード済みのアセットバンドル (ASSET_TYPE.BACKGROUND_MUSIC / SOUND_EFFECT) から読む
/// </summary>
public class AudioController : MonoBehaviour
{
	public AudioSource audio_source_bgm;
	public AudioSource audio_source_se;

	//! SE_TYPE の順の効果音ID
	static readonly string[] SE_CLIP_IDS = {
		"0", "1001", "1002", "1101", "1102", "1103", "1104", "2001", "2002", "2003", "2004", "2005",
		"2006", "2007", "2008", "2009", "2010", "2011", "3101", "3102", "3103", "3104", "1201", "1202",
		"1203", "1204", "1205", "1206", "1207", "1208", "3105", "3106", "3107", "3108", "3109", "3110",
		"2012", "3301", "3302", "3303", "3304", "3305", "3306", "3307", "3308", "3309", "3310", "3311",
		"3312", "3313", "3401", "3402", "3403", "1301", "2013", "2014", "2015", "2016", "2017", "2018",
		"2019", "2020", "2021", "2022", "2023", "2024", "2025", "2026", "2027", "2028" };

	//! BGM_TYPE の順のBGM ID
	static readonly string[] BGM_CLIP_IDS = { "0", "1001", "1002", "2001", "2101", "2102", "2201", "2202" };

	private float _bgmVolume = 0.5f;
	private float _seVolume = 0.8f;
	private string playing_bgm_id = string.Empty;

	/// <summary>
	/// Setting either volume also pushes it to its AudioSource straight away.
	/// </summary>
	public float bgmVolume
	{
		get { return _bgmVolume; }
		set
		{
			_bgmVolume = value;
			audio_source_bgm.volume = value;
		}
	}

	public float seVolume
	{
		get { return _seVolume; }
		set
		{
			_seVolume = value;
			audio_source_se.volume = value;
		}
	}

	public static string GetSEClipId(SE_TYPE type)
	{
		// The enum's integer value is used as the array index, so the enum order must match the
		// table; a value past the end throws IndexOutOfRangeException.
		return SE_CLIP_IDS[(int)type];
	}

	public static string GetBGMClipId(BGM_TYPE type)
	{
		return BGM_CLIP_IDS[(int)type];
	}

	public void BgmPlay(BGM_TYPE type)
	{
		BgmPlay(GetBGMClipId(type));
	}

	/// <summary>
	/// BGMをループ再生する。同じBGMが鳴っていればそのまま
	/// </summary>
	public void BgmPlay(string bgm_id)
	{
		// A matching ID that has stopped playing still falls through and restarts.
		if (bgm_id == playing_bgm_id && audio_source_bgm.isPlaying)
		{
			return;
		}
		// The ID is recorded even if no clip loads; isPlaying then stays false, so the next
		// request for the same ID tries again.
		playing_bgm_id = bgm_id;
		audio_source_bgm.Stop();
		audio_source_bgm.clip = AssetBundleManager.GetDownloadedAsset<AudioClip>(ASSET_TYPE.BACKGROUND_MUSIC, bgm_id);
		audio_source_bgm.loop = true;
		audio_source_bgm.volume = bgmVolume;
		if (audio_source_bgm.clip != null)
		{
			audio_source_bgm.Play();
		}
	}

	public void SePlay(SE_TYPE type)
	{
		// NONE is skipped so that no table lookup runs for it.
		if (type != SE_TYPE.NONE)
		{
			SePlay(GetSEClipId(type));
		}
	}

	public void SePlay(string se_id)
	{
		AudioClip clip = AssetBundleManager.GetDownloadedAsset<AudioClip>(ASSET_TYPE.SOUND_EFFECT, se_id);
		if (clip != null)
		{
			audio_source_se.PlayOneShot(clip, seVolume);
		}
	}

	public void SeSetLoopStop()
	{
		audio_source_se.loop = false;
		audio_source_se.Stop();
	}

	/// <summary>
	/// 音を聞く位置をカメラに合わせる
	/// </summary>
	public void SetCamera(GameObject camera)
	{
		transform.position = camera.transform.position;
	}

	public void StopAllAudio()
	{
		audio_source_bgm.Stop();
		audio_source_se.Stop();
		playing_bgm_id = string.Empty;
	}
}
