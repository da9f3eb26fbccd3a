// Stands in for the game's asset bundle host: the files under BundleFolder, at assetbundles/{platform}/{bundle}.u3d.
using System;
using System.IO;

public partial class GameServer
{
	/// <summary>Where bundle files are read from: GameServer/Bundles beside the program.</summary>
	public string BundleFolder = Path.Combine(AppContext.BaseDirectory, "GameServer", "Bundles");

	partial void HandleBundles(string path, ref string reply);

	partial void HandleBundles(string path, ref string reply)
	{
		string folder = Path.GetFullPath(BundleFolder) + Path.DirectorySeparatorChar;
		string file = Path.GetFullPath(Path.Combine(folder, path));
		if (file.StartsWith(folder) && File.Exists(file))
		{
			reply = File.ReadAllText(file);
		}
	}
}
