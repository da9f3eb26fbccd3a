/*
 * Turns a file name into a path under Unity's persistent data folder.
 */
using System.IO;
using UnityEngine;

public static class FileTools
{
	public static string GetFullPath(string filename)
	{
		return Path.Combine(Application.persistentDataPath, filename);
	}
}
