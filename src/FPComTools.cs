using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;

public static class FPComTools
{
	public static bool IsNumber(string strNumber)
	{
		// Any dot rejects the input at once, so only strings of one or more ASCII digits pass:
		// "42" passes, while "-4", "4.2" and "" fail.
		if (strNumber.Contains("."))
		{
			return false;
		}
		Regex notNumberRegex = new Regex("[^0-9.-]");
		Regex twoDotRegex = new Regex(@"[0-9]*[.][0-9]*[.][0-9]*");
		Regex twoMinusRegex = new Regex(@"[0-9]*[-][0-9]*[-][0-9]*");

		string reg1Str = @"^([.]|[0-9])[0-9]*[.]*[0-9]+$";
		string reg2Str = @"^([0-9])[0-9]*$";
		Regex rNumber = new Regex("(" + reg1Str + ")|(" + reg2Str + ")");
		return !notNumberRegex.IsMatch(strNumber) && !twoDotRegex.IsMatch(strNumber) && !twoMinusRegex.IsMatch(strNumber) && rNumber.IsMatch(strNumber);
	}
	
	public static string ToUnicodeString(this string str)
	{
		StringBuilder strResult = new StringBuilder();
		if (!string.IsNullOrEmpty(str))
		{
			for (int i = 0; i < str.Length; i++)
			{
				strResult.Append(@"\u");
				strResult.Append(((int)str[i]).ToString("x"));
			}
		}
		return strResult.ToString();
	}
	
	public static string FromUnicodeString(this string str)
	{
		StringBuilder strResult = new StringBuilder();
		if (!string.IsNullOrEmpty(str))
		{
			// Dropping backslashes and splitting on 'u' leaves the hex in every entry after the
			// first; if any piece is not valid hex, the whole input goes to Regex.Unescape
			// instead.
			string[] strlist = str.Replace(@"\", string.Empty).Split('u');
			try
			{
				for (int i = 1; i < strlist.Length; i++)
				{
					//将unicode字符转为10进制整数，然后转为char中文字符
					strResult.Append((char)(System.Convert.ToInt32(strlist[i], 16)));
				}
			}
			catch (System.FormatException ex)
			{
				return System.Text.RegularExpressions.Regex.Unescape(str);
			}
		}
		return strResult.ToString();
	}
	
}
