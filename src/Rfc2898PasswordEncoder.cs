/*
 * Turns a password into a Base64 string with PBKDF2 from Rfc2898DeriveBytes, using a salt built
 * from a view ID instead of random bytes. Because nothing random is involved, the same password
 * and view ID always give the same string, so two encodings can be compared directly.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Utility class for RFC 2898 password encode.
/// </summary>
public class Rfc2898PasswordEncoder
{
    /// <summary>
    /// Salt and Hash byte length (default is 32byte)
    /// </summary>
    private const int _byteLength = 32;

    /// <summary>
    /// Iterations number (default is 1)
    /// </summary>
    private const int _iterations = 1;

    /// <summary>
    /// Encoded password.
    /// </summary>
    public class EncodedPassword
    {
        public byte[]       Hash { get; set; }
        public byte[]       Salt { get; set; }
        public int          Iterations { get; set; }
    }

	public static string EncodePassword(string password, string viewID)
    {
		EncodedPassword data = new EncodedPassword()
        {
			Salt            = CreateSalt(viewID),
            Iterations      = _iterations
        };
        data.Hash = CreateHash(password, data.Salt, data.Iterations);

		// Only the hash is returned: its 32 bytes become 44 Base64 characters, and neither the
		// salt nor the iteration count is included.
		return Convert.ToBase64String(data.Hash);
    }

	private static byte[] CreateSalt(string viewID)
    {
        byte[] buffer = new byte[_byteLength];
		
		byte[] srcBuffer = Encoding.ASCII.GetBytes(viewID);
		
		int saltIndex = 0;
		
		// Repeats the view ID's ASCII bytes cyclically to fill 32 bytes; for example "ab12" is
		// copied eight times, while a 40-character ID is cut to its first 32 bytes.
		for (int i = 0; i < buffer.Length; ++i)
		{
			if (saltIndex >= srcBuffer.Length)
			{
				saltIndex = 0;
			}

			buffer[i] = srcBuffer[saltIndex];
			saltIndex++;
		}
		
		
		return buffer;
    }

    private static byte[] CreateHash(string password, byte[] salt, int iterations)
    {
        byte[] result = null;
        using Rfc2898DeriveBytes rfc2898 = new Rfc2898DeriveBytes(password, salt, iterations);
        if (rfc2898 != null)
        {
            result = rfc2898.GetBytes(_byteLength);
        }
        return result;
    }
}
