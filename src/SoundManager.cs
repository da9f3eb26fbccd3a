using UnityEngine;

/// <summary>
/// Plays the music, the sound effects and the voices on one source each, at the volumes the player
/// chose; the volumes are kept across launches.
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
	public const string UISEPath = "Sounds/SE/UI/";
	public const string BattleSEPath = "Sounds/SE/Battle/";
	private const string BGMVolumeKey = "BGMVolume";
	private const string SEVolumeKey = "SEVolume";
	private const string VoiceVolumeKey = "VoiceVolume";

	private AudioSource bgmSource;
	private AudioSource seSource;
	private AudioSource voiceSource;

	protected override void Awake()
	{
		base.Awake();
		if (IsMarkedForDestroy)
			return;
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		bgmSource.volume = BGMVolume;
		seSource = gameObject.AddComponent<AudioSource>();
		seSource.volume = SEVolume;
		voiceSource = gameObject.AddComponent<AudioSource>();
		voiceSource.volume = VoiceVolume;
	}

	public float BGMVolume
	{
		get { return PlayerPrefs.GetFloat(BGMVolumeKey, 1f); }
		set { SetVolume(BGMVolumeKey, bgmSource, value); }
	}

	public float SEVolume
	{
		get { return PlayerPrefs.GetFloat(SEVolumeKey, 1f); }
		set { SetVolume(SEVolumeKey, seSource, value); }
	}

	public float VoiceVolume
	{
		get { return PlayerPrefs.GetFloat(VoiceVolumeKey, 1f); }
		set { SetVolume(VoiceVolumeKey, voiceSource, value); }
	}

	private void SetVolume(string key, AudioSource source, float volume)
	{
		volume = Mathf.Clamp01(volume);
		PlayerPrefs.SetFloat(key, volume);
		PlayerPrefs.Save();
		source.volume = volume;
	}

	public static void PlayCommonSE(Constants.UISEType type)
	{
		GetInstance.PlaySE(UISEPath + type);
	}

	public static void PlayBattleSE(Constants.BattleSE type)
	{
		GetInstance.PlaySE(BattleSEPath + type);
	}

	/// <summary>
	/// A muted channel plays nothing; a clip nobody provided is skipped.
	/// </summary>
	private void PlaySE(string path)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip != null && SEVolume > 0f)
			seSource.PlayOneShot(clip);
	}

	/// <summary>
	/// A new voice cuts the one playing.
	/// </summary>
	public static void PlayVoice(string path)
	{
		AudioSource source = GetInstance.voiceSource;
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip != null && GetInstance.VoiceVolume > 0f)
		{
			source.clip = clip;
			source.Play();
		}
	}

	public static void StopAllVoice()
	{
		GetInstance.voiceSource.Stop();
	}

	public static bool VoicePlayingCheck()
	{
		return GetInstance.voiceSource.isPlaying;
	}
}
