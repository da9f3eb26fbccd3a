/*
 * Saves and loads objects as files through BinaryFormatter, either plain or AES-encrypted, with
 * paths resolved by FileTools.GetFullPath. The four load and save methods catch and log exceptions
 * instead of throwing, and a load returns null when the path is empty, the file is missing,
 * reading fails or the data is not a T. Encrypted files hold a 16-byte IV followed by the
 * ciphertext. The key is derived once from the device ID and kept in one shared AesManaged object,
 * whose IV each encrypt or decrypt call replaces before creating its transform.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

public static class Serializer
{
	private const int IVSize = 16;
	private const int keySize = 128;
	private const string SaltString = "REPLACE_WITH_SALT_STRING";

	private static AesManaged _aesObject;

	public static T Load<T>(string filename) where T : class
	{
        StopWatchHelper.Start();

        T ret = null;
		string path = FileTools.GetFullPath (filename);
		if (!string.IsNullOrEmpty (path) && File.Exists (path)) {
			try {
				using (Stream stream = File.OpenRead(path)) {
					BinaryFormatter bf = new BinaryFormatter ();
					// A file holding a different type gives null through the as-cast rather than
					// an exception.
					ret = bf.Deserialize (stream) as T;
				}
			}
			catch (Exception e) {
				Debug.LogError("Serializer.Load exception at " + filename + " : " + e.Message);
			}
		}

        return ret;
	}

	public static void Save<T>(string filename, T data) where T : class
	{
        string path = FileTools.GetFullPath (filename);
		if (!string.IsNullOrEmpty (path)) {
			try {
				// File.Create replaces any existing file at this path.
				using (Stream stream = File.Create(path)) {
					BinaryFormatter bf = new BinaryFormatter ();
					bf.Serialize (stream, data);
				}
			}
			catch (Exception e) {
				Debug.LogError("Serializer.Save exception at " + filename + " : " + e.Message);
			}
		}
    }

    public static T LoadEncrypted<T>(string filename) where T : class
	{
        StopWatchHelper.Start();

        T ret = null;
		string path = FileTools.GetFullPath (filename);
		if (!string.IsNullOrEmpty (path) && File.Exists (path))
        {
		    try 
            {
				using (Stream stream = File.OpenRead(path)) 
                {
                    byte[] IV = new byte[IVSize];
                    // The first 16 bytes are the IV written by SaveEncrypted; the rest of the same
                    // stream is decrypted.
                    stream.Read(IV, 0, IV.Length);
                    ICryptoTransform transform = GetDecryptor(IV);
                    using (Stream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Read))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        ret = bf.Deserialize(cryptoStream) as T;
                        cryptoStream.Close();
                        cryptoStream.Dispose();
                    }
				}
			}
			catch (Exception e) {
				Debug.LogError("Serializer.LoadEncrypted exception at " + filename + " : " + e.Message);
			}
		}
        return ret;
	}

	public static void SaveEncrypted<T>(string filename, T data) where T : class
	{
        string path = FileTools.GetFullPath (filename);
		if (!string.IsNullOrEmpty (path)) {
			try {
				using (Stream stream = File.Create(path)) {
                    byte[] IV;
                    ICryptoTransform transform = GetEncryptor(out IV);
                    // The new IV is written unencrypted ahead of the ciphertext so LoadEncrypted
                    // can read it back before building its decryptor.
                    stream.Write(IV, 0, IV.Length);
                    using (Stream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Write))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(cryptoStream, data);
                        // Closing the CryptoStream writes the final padded block and also closes
                        // the underlying file stream.
                        cryptoStream.Close();
                        cryptoStream.Dispose();
                    }
				}
			}
			catch (Exception e) {
				Debug.LogError("Serializer.SaveEncrypted exception at " + filename + " : " + e.Message);
			}
		}
    }

	public static void Clear( string filename )
	{
		string path = FileTools.GetFullPath(filename);
		if (!string.IsNullOrEmpty (path)) {
			// File.Delete does nothing when the file is absent, but other errors such as access
			// failures are not caught here.
			File.Delete (path);
		}
	}

    private static AesManaged GetAESObject()
    {
        if (_aesObject != null)
        {
            return _aesObject;
        }
        AesManaged aes = new AesManaged();
        aes.KeySize = keySize;
        // The key depends on GetDeviceID and this salt, so if the device ID changes, files written
        // under the old ID are decrypted with a different key.
        byte[] saltBytes = Encoding.ASCII.GetBytes(SaltString);
		using Rfc2898DeriveBytes keyDerivation = new Rfc2898DeriveBytes(DeviceIDManager.GetDeviceID(), saltBytes);
        // The 16 derived bytes give the 128-bit key that KeySize asks for; the IV size constant
        // doubles as the byte count.
        byte[] key = keyDerivation.GetBytes(IVSize);
        // The first two bytes are swapped before use; saving and loading both take the key from
        // this one method, so they agree.
        byte temp = key[0];
        key[0] = key[1];
        key[1] = temp;
        aes.Key = key;
        aes.Padding = PaddingMode.PKCS7;
        _aesObject = aes;
        return aes;
    }

    private static ICryptoTransform GetEncryptor(out byte[] IV)
    {
        AesManaged aes = GetAESObject();
        // Each save gets a new random IV, so saving the same data twice produces different files.
        aes.GenerateIV();
        IV = aes.IV;
        return aes.CreateEncryptor();
    }
    
    private static ICryptoTransform GetDecryptor(byte[] IV)
    {
        AesManaged aes = GetAESObject();
        // The IV must be set on the shared object before CreateDecryptor, which takes it at
        // creation.
        aes.IV = IV;
        return aes.CreateDecryptor();
    }

    
}
