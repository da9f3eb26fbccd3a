using UnityEngine;

/// <summary>
/// The home screen's information icon; its badge shows while presents wait to be received.
/// </summary>
public class MainUI_HomeInfomationIcon : MonoBehaviour
{
	public GameObject Badge;

	public void RefreshIcon()
	{
		var present = MonoSingleton<WebModelData>.GetInstance.UserInfos.present;
		if (this.Badge != null)
		{
			this.Badge.SetActive(present != null && present.total > 0);
		}
	}
}
