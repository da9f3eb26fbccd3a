using UnityEngine;

/// <summary>
/// The battle's hit sounds: each kind of hit has a clip per nature of the body it lands on.
/// </summary>
public class BattleSoundManager : SimpleSingleton<BattleSoundManager>
{
	public const string HitSEPath = "Sounds/SE/Hit/";

	public enum HitTypes
	{
		None,
		Slash
	}

	public enum Natures
	{
		Flesh
	}

	private AudioSource source;

	protected override void Awake()
	{
		base.Awake();
		source = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the clip named after the hit and the nature, e.g. "Sounds/SE/Hit/Slash_Flesh"; a clip
	/// nobody provided is skipped.
	/// </summary>
	public static void PlaySE(HitTypes hitType, Natures nature, Vector3 position)
	{
		AudioClip clip = Resources.Load<AudioClip>(HitSEPath + hitType + "_" + nature);
		if (hitType != HitTypes.None && clip != null && HasInstance() && SoundManager.GetInstance.SEVolume > 0f)
		{
			GetInstance.source.PlayOneShot(clip, SoundManager.GetInstance.SEVolume);
		}
	}
}
