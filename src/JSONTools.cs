using System;
using System.Globalization;

/// <summary>
/// Reads numbers out of parsed JSON, whose values may be long, double, int or a string.
/// Strings are parsed with the invariant culture.
/// </summary>
public static class JSONTools
{
	public static double ReadDouble(object value)
	{
		string text = value as string;
		if (text != null)
		{
			return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
		return Convert.ToDouble(value, CultureInfo.InvariantCulture);
	}

	public static float ReadFloat(object value)
	{
		return (float)ReadDouble(value);
	}

	public static int ReadInt(object value)
	{
		return Convert.ToInt32(ReadDouble(value));
	}
}
