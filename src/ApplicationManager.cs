using UnityEngine;

/// <summary>
/// Application-wide settings: the quality level chosen by the player, kept across launches, and the
/// zoom that keeps the design aspect ratio visible on narrower screens.
/// </summary>
public class ApplicationManager : MonoSingleton<ApplicationManager>
{
	public const string QualityPrefKey = "QualityLevel";
	public const float DesignAspectRatio = 16f / 9f;

	public static bool ProtectAspectRatio = true;

	public static float AppliedZoomFactor { get; private set; } = 1f;

	protected override void Awake()
	{
		base.Awake();
		if (PlayerPrefs.HasKey(QualityPrefKey))
		{
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(QualityPrefKey));
		}
	}

	private void Update()
	{
		float aspect = (float)Screen.width / Screen.height;
		// A screen narrower than the design is zoomed out so the design width still fits.
		AppliedZoomFactor = ProtectAspectRatio && aspect < DesignAspectRatio ? aspect / DesignAspectRatio : 1f;
	}

	public void SetQualitySetting(int index)
	{
		QualitySettings.SetQualityLevel(index);
		PlayerPrefs.SetInt(QualityPrefKey, QualitySettings.GetQualityLevel());
		PlayerPrefs.Save();
	}
}
