using UnityEngine;

/// <summary>
/// The player's control mode in battle, kept across battles: manual touches, or automatic fighting.
/// </summary>
public class BattleGameManager : SimpleSingleton<BattleGameManager>
{
	private const string InputTypeKey = "BattleInputType";

	public enum PlayerInputTypes
	{
		Manual,
		Auto
	}

	public PlayerInputTypes CurrentInputType
	{
		get { return (PlayerInputTypes)PlayerPrefs.GetInt(InputTypeKey, (int)PlayerInputTypes.Manual); }
		set { PlayerPrefs.SetInt(InputTypeKey, (int)value); }
	}
}
