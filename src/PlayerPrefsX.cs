using System;
using System.Linq;
using System.Text;
using UnityEngine;

// A class to store bool, int, float, Vector3, list of strings [], 
// list of integers [], list of floats [] in PlayerPrefs.

public static class PlayerPrefsX 
{

	// Here's a function to set a custom type Vector3 (a float[3])
	public static bool SetVector3(string key, Vector3 vector)
    {
        // Stored as "x|y|z", e.g. (1, 2.5, 0) becomes "1|2.5|0".
        return PlayerPrefsX.SetFloatArray(key,new float[] {vector.x,vector.y,vector.z});
    }
    public static Vector3 GetVector3(string key)
    {
        float[] tmp = PlayerPrefsX.GetFloatArray(key);
        // A missing key or fewer than three values gives Vector3.zero, so a zero vector cannot be
        // told apart from an unset one.
        if (tmp.Length < 3) 
            return Vector3.zero;
        return new Vector3(tmp[0], tmp[1], tmp[2]);
    }

	// Setters return bool so the caller can know whether the value was stored.

	public static bool SetBoolArray(string key, params bool[] boolArray) 
		{
			if (boolArray.Length == 0) 
				return false;  // ERROR, empty array.

			var sb = new StringBuilder();
			// Joined with '|' and no trailing separator, e.g. {true, false} becomes "True|False".
			for (int i = 0; i < boolArray.Length - 1; i++)
				sb.Append(boolArray[i]).Append("|");

			sb.Append(boolArray[boolArray.Length - 1]);

			try {
				PlayerPrefs.SetString(key, sb.ToString());
			} catch (Exception) {
				return false; // ERROR, a bool array could not be stored.
			}

			return true;
		}

		public static bool[] GetBoolArray(string key) {
			if (PlayerPrefs.HasKey(key)) {
				// The setter never stores an empty array, so a key it wrote always splits into at
				// least one element.
				string[] tmp = PlayerPrefs.GetString(key).Split('|');
				bool[] ret = new bool[tmp.Length];

				for (int i = 0; i < tmp.Length; i++)
					ret[i] = Convert.ToBoolean(tmp[i]);

				return ret;
			}
			return new bool[0]; // Return an empty array to represent null.
		}

		/// <summary>
		/// A stored value wins even when its length differs from defaultSize.
		/// </summary>
		public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) {
			if (PlayerPrefs.HasKey(key))
				return PlayerPrefsX.GetBoolArray(key);
				
			bool[] ret = new bool[defaultSize];
			for (int i = 0; i < defaultSize; i++)
				ret[i] = defaultValue;

			return ret;
		}

		public static bool SetIntArray(string key, params int[] intArray) {
			if (intArray.Length == 0) 
				return false; // ERROR, array empty.

			var sb = new StringBuilder();
			// Same format as the other arrays, e.g. {3, -1} becomes "3|-1".
			for (int i = 0; i < intArray.Length - 1; i++)
				sb.Append(intArray[i]).Append("|");

			sb.Append (intArray [intArray.Length - 1]);
			try {
				PlayerPrefs.SetString(key, sb.ToString());
			} catch (Exception) {
				return false; // ERROR, Could not store the int array.
			}
			return true;
		}

	public static int[] GetIntArray(string key) {
			if (PlayerPrefs.HasKey(key)) {
				string[] tmp = PlayerPrefs.GetString(key).Split('|');
				int[] ret = new int[tmp.Length];
		
				for (int i = 0; i < tmp.Length; i++)
					ret[i] = Convert.ToInt32(tmp[i]);
		
				return ret;
			}
			return new int[0];
		}
		
		public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
			if (PlayerPrefs.HasKey(key))
				return PlayerPrefsX.GetIntArray(key);
			
			int[] ret = new int[defaultSize];
			for (int i = 0; i < defaultSize; i++)
				ret[i] = defaultValue;
			
			return ret;
		}
		
		public static bool SetFloatArray(string key, params float[] floatArray) {
			if (floatArray.Length == 0) 
				return false; // ERROR, array empty.

			var sb = new StringBuilder();
		// Same format, e.g. {0.5, 2} becomes "0.5|2".
		for (int i = 0; i < floatArray.Length - 1; i++)
				sb.Append(floatArray[i]).Append("|");
		
		sb.Append (floatArray [floatArray.Length - 1]);
		try {
			PlayerPrefs.SetString(key, sb.ToString());
		} catch (Exception) {
			return false; // ERROR, could not store the float array.
		}
		return true;
	}

	public static float[] GetFloatArray(string key) {
		if (PlayerPrefs.HasKey(key)) {
			string[] tmp = PlayerPrefs.GetString(key).Split('|');
			float[] ret = new float[tmp.Length];
			
			for (int i = 0; i < tmp.Length; i++)
				ret[i] = Convert.ToSingle(tmp[i]);
			
			return ret;
		}
		return new float[0];
	}
	
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize) {
		if (PlayerPrefs.HasKey(key))
			return PlayerPrefsX.GetFloatArray(key);
			
		float[] ret = new float[defaultSize];
		for (int i = 0; i < defaultSize; i++)
			ret[i] = defaultValue;
		
		return ret;
	}

	/// <summary>
	/// An element that contains the separator is split into several elements on read.
	/// </summary>
	public static bool SetStringArray(string key, char separator, params string[] stringArray) {
		if (stringArray.Length == 0) 
			return false; // ERROR, array empty.

		try {
			PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
		} catch (Exception) {
			return false; // ERROR, cannot store the string array.
		}
		return true;
	}
	
	/// <summary>
	/// Uses newline as the separator; the readers without a separator argument split on the same
	/// character.
	/// </summary>
	public static bool SetStringArray(string key, params string[] stringArray) { // No separator option
		if (! PlayerPrefsX.SetStringArray(key, '\n', stringArray))
			return false;
			
		return true;
	}

	public static string[] GetStringArray(string key, char separator) {
		if (PlayerPrefs.HasKey(key)) 
			return PlayerPrefs.GetString(key).Split(separator);
		return new string[0];
	}
	
	public static string[] GetStringArray(string key) { // No separator option
		if (PlayerPrefs.HasKey(key))
			return PlayerPrefs.GetString(key).Split('\n');
		return new string[0];
	}
	
	/// <summary>
	/// Returns the stored split even when its length differs from defaultSize.
	/// </summary>
	public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize) {
		if (PlayerPrefs.HasKey(key)) 
			return PlayerPrefs.GetString(key).Split(separator);
			
		string[] ret = new string[defaultSize];
		for (int i = 0; i < defaultSize; i++)
			ret[i] = defaultValue;
		
		return ret;
	}

	public static string[] GetStringArray(string key, string defaultValue, int defaultSize) { // No separator option, Just default values
		return PlayerPrefsX.GetStringArray (key, '\n', defaultValue, defaultSize);
	}


}
