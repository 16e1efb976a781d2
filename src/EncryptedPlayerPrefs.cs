/*
 * Wraps PlayerPrefs so that each value written through SetInt, SetFloat or SetString also gets
 * three companion entries: key_checksum, key_used_key (the index of the key string mixed into the
 * checksum) and key_type. Reads rebuild the checksum from the stored value and return the caller's
 * default when no checksum exists or it does not match. A value written to PlayerPrefs directly
 * therefore reads back as the default. HasKey and DeleteKey handle the same four entries together.
 */
using UnityEngine;

public class EncryptedPlayerPrefs
{
	public static string[] keys;
	public static bool keysInitialized = InitializeKeys();

	/// <summary>
	/// Fills all five key strings; it returns true so that it can serve as the static initializer
	/// of keysInitialized.
	/// </summary>
	public static bool InitializeKeys() {
		keys = new string[5];
		keys [0] = "KEY_PLACEHOLDER_1";
		keys [1] = "KEY_PLACEHOLDER_2";
		keys [2] = "KEY_PLACEHOLDER_3";
		keys [3] = "KEY_PLACEHOLDER_4";
		keys [4] = "KEY_PLACEHOLDER_5";
		return true;
	}

	public static void Init()
	{
	}
	
	/// <summary>
	/// Maps each character c to 58c + 358, folded into the range 48..122. For 'a' (97): 5984, minus
	/// 122 repeatedly gives 6, plus 48 gives 54, the character '6'.
	/// </summary>
	static public string SimpleEncrypt(string s)
	{
		string r = string.Empty;
		// Only the first 15 characters of the input affect the result, so the output is never
		// longer than 15 characters.
		for (int i = 0; i < Mathf.Min(15, s.Length); i ++) {
			char c = s[i];
			int j = c + 358 + c * 57;
			// The first loop leaves j in 1..122, and the second then lifts values below 48 by 48.
			while ( j > 122 ) {
				j -= 122;
			}
			while ( j < 48 ) {
				j += 48;
			}
			r += (char) j;
		}
		return r;
	}

	static public void SaveEncryption(string key, string type, string value){
		// Random.value can return exactly 1.0, which would give keys.Length. The modulo folds that
		// case back to index 0.
		int keyIndex = (int) Mathf.Floor(Random.value * keys.Length) % keys.Length;
		string strKey = keys[keyIndex];
		// The type tag goes first, so the same text stored as an int and as a string yields
		// different checksums.
		string checksum = SimpleEncrypt(type + strKey + value);
		PlayerPrefs.SetString(key + "_checksum", checksum);
		PlayerPrefs.SetInt(key + "_used_key", keyIndex);
		PlayerPrefs.SetString(key + "_type", type);
	}

	static public bool CheckEncryption(string key, string type, string value){
		// A missing _used_key entry reads as 0, so key 0 is used. The missing _checksum entry then
		// makes the result false anyway.
		int keyIndex = PlayerPrefs.GetInt(key + "_used_key");
		string strKey = keys[keyIndex];
		string checksum = SimpleEncrypt(type + strKey + value);
		if ( ! PlayerPrefs.HasKey(key + "_checksum") ) {
			return false;
		}
		string chk = PlayerPrefs.GetString(key + "_checksum");
		return chk == checksum;
	}

	static public void SetInt(string key, int value){
		PlayerPrefs.SetInt(key, value);
		SaveEncryption(key, "int", value.ToString());
	}
	static public void SetFloat(string key, float value){
		PlayerPrefs.SetFloat(key, value);
		// The checksum covers only three decimals: 1.2345 becomes "1234", so edits below 0.001
		// still pass the check.
		SaveEncryption(key, "float", Mathf.Floor(value * 1000).ToString());
	}
	static public void SetString(string key, string value){
		PlayerPrefs.SetString(key, value);
		SaveEncryption(key, "string", value);
	}

	static public int GetInt(string key){
		return GetInt(key, 0);
	}
	static public float GetFloat(string key){
		return GetFloat(key, 0.0f);
	}
	static public string GetString(string key){
		return GetString(key, string.Empty);
	}
	static public int GetInt(string key, int defaultValue){
		// An absent key reads as 0, has no checksum, and so falls back to defaultValue.
		int val = PlayerPrefs.GetInt(key);
		if ( ! CheckEncryption(key, "int", val.ToString()) ) {
			return defaultValue;
		}
		return val;
	}
	static public float GetFloat(string key, float defaultValue){
		float val = PlayerPrefs.GetFloat(key);
		if ( ! CheckEncryption(key, "float", Mathf.Floor(val * 1000).ToString()) ) {
			return defaultValue;
		}
		return val;
	}
	static public string GetString(string key, string defaultValue){
		string val = PlayerPrefs.GetString(key);
		if ( ! CheckEncryption(key, "string", val) ) {
			return defaultValue;
		}
		return val;
	}
	

	
	/// <summary>
	/// Rebuilds the value text in exactly the form the matching Set method passed to
	/// SaveEncryption. An unknown type gives an empty string.
	/// </summary>
	static string getValue(string key, string type) {
		if ( type == "string" ) {
			return PlayerPrefs.GetString(key);
		}
		if ( type == "int" ) {
			return PlayerPrefs.GetInt(key).ToString();
		}
		if ( type == "float" ) {
			return Mathf.Floor(PlayerPrefs.GetFloat(key) * 1000).ToString();
		}
		return string.Empty;
	}

	/// <summary>
	/// This is true only when the key exists and its value still matches the checksum stored under
	/// the recorded type.
	/// </summary>
	public static bool HasKey(string key) {
		if ( ! PlayerPrefs.HasKey(key) ) {
			return false;
		}
		string type = PlayerPrefs.GetString(key + "_type");
		string val = getValue(key, type);
		if ( ! CheckEncryption(key, type, val) ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Removes the value together with its three companion entries, so a later write starts clean.
	/// </summary>
	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey(key + "_checksum");
		PlayerPrefs.DeleteKey(key + "_used_key");
		PlayerPrefs.DeleteKey(key + "_type");
	}
}
