using UnityEngine;

/// <summary>
/// The home screen's UI, with the information icon in its corner.
/// </summary>
public class UIHomeAnimator : MonoBehaviour
{
	public MainUI_HomeInfomationIcon _home_icon;
}
