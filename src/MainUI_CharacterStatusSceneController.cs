using UnityEngine;

/// <summary>
/// The characters' status page, whose sub card container shows the gadgets a character carries.
/// </summary>
public class MainUI_CharacterStatusSceneController : AUIMenuEventListener
{
	public GameObject SubCardContainer;
}
