/*
 * Extension helpers for localization lookup, number and time formatting, and simple date, array
 * and vector operations.
 */
using UnityEngine;
using System;

public static class KpExtendedMethod {
	
	public static string Tr(this string str) {
		return Language.Get (str);	
	}
	
	public static string ToMoney(this string str) {
		// Parses to int first, so non-numeric or out-of-range text throws. Under a comma-grouping
		// culture, "1234567" becomes "1,234,567", and "0" stays "0" because of the final 0
		// placeholder.
		return string.Format ("{0:#,###,###,###,##0}", int.Parse (str));
	}

	public static int ToInt(this string str) {
		return int.Parse (str);
	}

	public static string ToTimeStringFromSecond(this int second) {
		// Minutes are not capped at 59: 125 gives "02:05" and 3725 gives "62:05".
		int minute = second / 60;
		int _second = second % 60;

		string _minute = (minute < 10) ? "0" + minute : minute.ToString();
		string seconds = (_second < 10) ? "0" + _second : _second.ToString();

		return _minute + ":" + seconds;
	}

	public static bool IsSameDay(this DateTime datetime1, DateTime datetime2) {
		return datetime1.Year == datetime2.Year 
			&& datetime1.Month == datetime2.Month 
				&& datetime1.Day == datetime2.Day;
	}

	public static bool Contain(this int[] array, int val) {
		for (int i=0; i<array.Length; i++) {
			if (array[i] == val)
				return true;
		}
		
		return false;
	}

	public static Vector3 Duplicate(this Vector3 vec) {
		return new Vector3 (vec.x, vec.y, vec.z);
	}
}
