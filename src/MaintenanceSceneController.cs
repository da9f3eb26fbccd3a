using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The maintenance scene's script: shows the message of the maintenance the server announced.
/// </summary>
public class MaintenanceSceneController : MonoBehaviour
{
	public Text MessageText;

	private void Start()
	{
		MessageText.text = MonoSingleton<WebModelData>.GetInstance.CurrentMaintenanceInfo.message;
	}
}
