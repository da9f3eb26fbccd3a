using UnityEngine;

/// <summary>
/// The fighter's battle lines: a line cuts the one playing unless that one has a higher priority.
/// </summary>
public class EntityVoiceController : MonoBehaviour
{
	public const string VoicePathFormat = "Sounds/Voice/{0}/{1:00}";

	public enum VoicePriorities
	{
		Skill,
		Switch
	}

	private VoicePriorities playingPriority;
	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	public void SetBattleVoice(int voiceType, VoicePriorities priority)
	{
		if (entity.ModelCharacter == null || (SoundManager.VoicePlayingCheck() && priority < playingPriority))
		{
			return;
		}
		playingPriority = priority;
		SoundManager.PlayVoice(string.Format(VoicePathFormat, entity.ModelCharacter.voice_id, voiceType));
	}
}
