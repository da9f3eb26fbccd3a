using UnityEngine;

/// <summary>
/// The battle screen's controls that the battle tutorials point at.
/// </summary>
public class BattleUIController : SimpleSingleton<BattleUIController>
{
	public GameObject InputModeContainer;
}
