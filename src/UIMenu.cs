using UnityEngine;

/// <summary>
/// The root of a loaded menu, telling which menu it is.
/// </summary>
public class UIMenu : MonoBehaviour
{
	public UIMenuDefinitions.Menu MenuType;
}
