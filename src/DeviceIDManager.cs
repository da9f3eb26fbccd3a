using System;
using UnityEngine;

public static class DeviceIDManager
{
	private const string DeviceIDKey = "DeviceID";

	// One id for the install, made on first use and kept in PlayerPrefs.
	public static string GetDeviceID()
	{
		string deviceID = PlayerPrefs.GetString(DeviceIDKey, string.Empty);
		if (string.IsNullOrEmpty(deviceID))
		{
			deviceID = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(DeviceIDKey, deviceID);
			PlayerPrefs.Save();
		}
		return deviceID;
	}
}
