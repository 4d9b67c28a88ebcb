/*
 * Saves values in PlayerPrefs as Base64 of UTF-8 text through one shared instance. Floats, ints
 * and bools are first turned into invariant-culture strings and are parsed back on read. A missing
 * key reads as null or as the given default.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text;

public class ZDatabase
{
	public static readonly ZDatabase instance = new ZDatabase();

	public void WriteEnc(string key, string val) { PlayerPrefs.SetString(key, Convert.ToBase64String(Encoding.UTF8.GetBytes(val))); }

	/// <summary>
	/// "R" makes the float read back equal to what was written.
	/// </summary>
	public void WriteEnc(string key, float val) { WriteEnc(key, val.ToString("R", CultureInfo.InvariantCulture)); }

	public void WriteEnc(string key, int val) { WriteEnc(key, val.ToString(CultureInfo.InvariantCulture)); }

	public void WriteEnc(string key, bool val) { WriteEnc(key, val ? "1" : "0"); }

	public byte[] ReadEncBytes(string key)
	{
		return Convert.FromBase64String(PlayerPrefs.GetString(key, ""));
	}

	public string ReadEncString(string key)
	{
		return PlayerPrefs.HasKey(key) ? Encoding.UTF8.GetString(ReadEncBytes(key)) : null;
	}

	public int ReadEncInt(string key, int default_val)
	{
		int val;
		// A missing or unparsable value falls back to default_val, while a stored "12" gives 12.
		return int.TryParse(ReadEncString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) ? val : default_val;
	}

	public float ReadEncFloat(string key, float default_val)
	{
		float val;
		return float.TryParse(ReadEncString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out val) ? val : default_val;
	}

	public bool ReadEncBool(string key, bool default_val)
	{
		string val = ReadEncString(key);
		// Any stored text other than "1" reads false, not the default.
		return val == null ? default_val : val == "1";
	}

	public void RemoveField(string key) { PlayerPrefs.DeleteKey(key); }
}
