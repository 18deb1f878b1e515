using UnityEngine;

// Ints kept in PlayerPrefs under a mask, so that the stored value is not the plain one
public static class DataMaskManager
{
	private const int Mask = 0x5A17C3E9;

	public static int GetDecryptedInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ^ Mask) ^ Mask;
	}

	public static void SetEncryptedInt(string key, int value) {
		PlayerPrefs.SetInt(key, value ^ Mask);
	}
}
