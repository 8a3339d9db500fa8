/*
 * The public entry points all go through Format. They differ only in whether trailing zeros are
 * stripped and whether full or short names are used; the label overload writes the result into a
 * Text. Output always uses invariant culture, so commas group thousands and a period marks
 * decimals.
 */
using System.Globalization;
using UnityEngine.UI;

/// <summary>
/// Number formatting for the HUD. From a million up the value is divided by a power of a
/// thousand and named; below that it is written with thousands separators.
/// </summary>
public static class ClickerHelpers
{
	private const double FirstNamedValue = 1000000;

	/// <summary>
	/// Entry i names 1000^(i + 2).
	/// </summary>
	private static readonly string[] s_fullNames =
	{
		"Million",
		"Billion",
		"Trillion",
		"Quadrillion",
		"Quintillion",
		"Sextillion",
		"Septillion",
		"Octillion",
		"Nonillion",
		"Decillion",
		"Undecillion",
		"Duodecillion",
		"Tredecillion",
		"Quattuordecillion",
		"Quindecillion",
		"Sexdecillion",
		"Septendecillion",
		"Octodecillion",
		"Novemdecillion",
		"Vigintillion"
	};

	/// <summary>
	/// Parallel to s_fullNames, so one index picks the matching short name.
	/// </summary>
	private static readonly string[] s_shortNames =
	{
		"M",
		"B",
		"T",
		"Qa",
		"Qi",
		"Sx",
		"Sp",
		"Oc",
		"No",
		"Dc",
		"UDc",
		"DDc",
		"TDc",
		"QaDc",
		"QiDc",
		"SxDc",
		"SpDc",
		"OcDc",
		"NoDc",
		"Vg"
	};

	public static string PrettyPrintDouble(double value, int decimals, bool fullNames = true)
	{
		return Format(value, decimals, fullNames, false);
	}

	public static string PrettyPrintDoubleStripZeroes(double value, int decimals, bool fullNames)
	{
		return Format(value, decimals, fullNames, true);
	}

	public static string PrettyPrintDoubleWithLabelStrippingZeros(double value)
	{
		return PrettyPrintDoubleStripZeroes(value, 2, true);
	}

	public static void PrettyPrintDoubleWithLabelStrippingZeros(double value, Text label, int decimals, bool fullNames)
	{
		label.text = PrettyPrintDoubleStripZeroes(value, decimals, fullNames);
	}

	private static string Format(double value, int decimals, bool fullNames, bool stripZeroes)
	{
		// "N" formatting with the given number of decimals. For example, 1234.5 with 2 decimals
		// gives "1,234.50".
		string format = "N" + decimals;
		// Anything below a million, including every negative value, is written plainly with no
		// name.
		if (value < FirstNamedValue)
		{
			string plain = value.ToString(format, CultureInfo.InvariantCulture);
			return stripZeroes ? StripZeroes(plain) : plain;
		}

		int index = 0;
		double scaled = value / FirstNamedValue;
		// Divides by 1000 until the value is under 1000 or the last name is reached. For example,
		// 2,500,000,000 starts at 2500, becomes 2.5 with index 1, and gives "2.50 Billion" or
		// "2.50B". Past Vigintillion the number is left at 1000 or more.
		while (scaled >= 1000 && index < s_fullNames.Length - 1)
		{
			scaled /= 1000;
			++index;
		}

		string number = scaled.ToString(format, CultureInfo.InvariantCulture);
		if (stripZeroes)
		{
			number = StripZeroes(number);
		}
		// Full names are separated by a space and short names are not.
		return fullNames ? number + " " + s_fullNames[index] : number + s_shortNames[index];
	}

	private static string StripZeroes(string number)
	{
		// Without a period there are no decimals, so zeros such as those in "1,000" are kept.
		if (number.IndexOf('.') < 0)
		{
			return number;
		}
		// For example, "2.50" becomes "2.5", and "3.00" loses both zeros and the period to become
		// "3".
		return number.TrimEnd('0').TrimEnd('.');
	}
}
