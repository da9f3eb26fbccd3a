/// <summary>
/// Static bundles (named with StaticBundlePrefix) hold what every scene uses; they stay loaded when
/// the others are unloaded.
/// </summary>
public static class AssetBundleBatchDownloader
{
	public const string StaticBundlePrefix = "static_";

	public static bool IsStaticBundle(string assetBundleName)
	{
		return assetBundleName.StartsWith(StaticBundlePrefix);
	}
}
