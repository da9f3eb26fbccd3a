using System;

/// <summary>
/// Where the game's servers are. The addresses come from the GAME_SERVER_URL and PHOTON_SERVER_URL
/// settings; without them the local server on 127.0.0.1 is used.
/// </summary>
public static class GameConfig
{
	public enum EnvTypes
	{
		Development,
		Staging,
		Review,
		Production
	}

	public const string DefaultServerURL = "http://127.0.0.1:18080/";
	public const string DefaultPhotonURL = "127.0.0.1";

	public static string ServerURL
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(url)) { return DefaultServerURL; }
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	public static string APIURL { get { return ServerURL; } }

	public static string MasterDataURL { get { return ServerURL + "master/"; } }

	public static string AssetBundleURL { get { return ServerURL + "assetbundles/"; } }

	public static string PhotonURL
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("PHOTON_SERVER_URL");
			return string.IsNullOrEmpty(url) ? DefaultPhotonURL : url;
		}
	}

	public static class URLs
	{
		public static string URL_TERMS_OF_SERVICE { get { return ServerURL + "terms"; } }
	}
}
