/// <summary>
/// Holds the constants and mutable static switches that configure bundle handling: pref key names,
/// file extensions, folder paths and runtime flags. AssetBundleLoadAssetOperationFull reads
/// FallbackOnResources to decide whether an asset missing from its bundle is loaded from Resources.
/// The bundle URL is read from GameConfig on each access.
/// </summary>
public static class AssetBundleSettings {
	public const bool DefaultUseAssetBundles = true;
	public const bool DefaultFallbackOnResources = true;

	public const string UseAssetBundlesPrefKey = "UseAssetBundles";
	public const string FallbackOnResourcesPrefKey = "FallBackOnResources";
	public const string AssetBundleURLTypePrefKey = "AssetBundleURLType";
	public const string AssetBundleDebugPlatformKey = "AssetBundlePlatform";
	public const string AssetBundleURLCustomPrefKey = "AssetBundleCustomURL";
    public const string EncryptedBundleSeparator = "+";

	public const string bundleManifestName = "AssetBundleManifest";
    public const string UncryptedManifestFilePostName = "_uncrypted";

    public const string AssetBundleFileExtension = ".u3d";
    public const string AssetBundleCryptPostExtension = "crypt";
    public const string AssetBundleCryptExtension = ".u3dcrypt";
    public const string CRCFilePostName = "_crc.txt";
    public const string EncryptedBundleExtension = ".bytes";
    public const string AssetBundleDefaultCreationPath = "/AssetBundle/Bundles-Uncrypted/";
    public const string AssetBundleEncryptedCreationPath = "/AssetBundle/Bundles/";
    public const string AssetBundleResourcePath = "/AssetBundle/Resources/";
    public const string AssetBundleResourceBakPath = "/AssetBundle/Resources_bak/";

    /// <summary>
    /// The active value is held in BundleURLType.
    /// </summary>
    public enum AssetBundleURLType {
		Dev,
		Staging,
		Production,
		Custom
	}

	public enum DEBUG_Platforms {
		Android = 1,
		iOS = 2,
		Custom = 3
	}

	/// <summary>
	/// These static fields can be changed at runtime and are independent of the Default constants
	/// above.
	/// </summary>
	public static bool UseAssetBundles = true;
	public static bool FallbackOnResources = true;
    public static DEBUG_Platforms debug_platform = DEBUG_Platforms.Android;
    public static string debug_version = "1.0.4";
    public static string debug_URL = "http://127.0.0.1:8000/Bundles/android/";
    public static bool UseEncryption = true;

    public static AssetBundleURLType BundleURLType = AssetBundleURLType.Production;

    public static string AssetBundleFullCreationPath = string.Empty;

    /// <summary>
    /// Re-evaluated on every get, so changes to GameConfig.AssetBundleURL are picked up
    /// immediately.
    /// </summary>
    public static string AssetBundleURL { get { return GetAssetBundleURL(); } }

    /// <summary>
    /// Drops the last dot-separated part: "1.0.4" has its last '.' at index 3, and Substring(0, 3)
    /// gives "1.0". A string with no '.' gives index -1, and Substring then throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static string GetVersion()
    {
        string version = "1.0.4";
     
        int index = version.LastIndexOf('.');

        version = version.Substring(0, index);

        return version;
    }

    public static string GetAssetBundleURL()
	{
        return GameConfig.AssetBundleURL;
    }
}
