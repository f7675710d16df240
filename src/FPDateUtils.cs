/*
 * Converts between DateTime values and second-based timestamps measured from the 1970 epoch
 * shifted into local time, and formats dates with invariant culture.
 */
using System;

public static class FPDateUtils
{
	public static string getMyDate(string format,string timeLong){
		return getTime(timeLong).ToString(format,System.Globalization.DateTimeFormatInfo.InvariantInfo);
	}
	
	public static string getMyDate(string format,DateTime time){
		return time.ToString(format,System.Globalization.DateTimeFormatInfo.InvariantInfo);
	}
	
	//获取时间戳
	public static string getTimeStamp(System.DateTime dt)
	{
		System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
		System.TimeSpan toNow = dt.Subtract(dtStart);
		string timeStamp = toNow.Ticks.ToString();
		// Dropping the last seven digits divides ticks by 10,000,000, turning 100-ns ticks into
		// whole seconds; 15,000,000,000 ticks gives "1500".
		timeStamp = timeStamp.Substring(0, timeStamp.Length - 7);
		return timeStamp;
	}

	public static DateTime getTime(string strtime)
	{
		string sjc = strtime;
		DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
		// Appending seven zeros reverses this, turning seconds into ticks; the input must be
		// digits or long.Parse throws.
		long lTime = long.Parse(sjc + "0000000");
		System.TimeSpan toNow = new System.TimeSpan(lTime);
		System.DateTime targetDt = dtStart.Add(toNow);
		return targetDt;
	}

	public static long getCurTimestamp(){
		DateTime dateStart = new DateTime(1970, 1, 1, 0, 0, 0, 0);

		DateTime dt1=TimeZone.CurrentTimeZone.ToLocalTime(dateStart);

		DateTime dt2=DateTime.Now;

		return (long)Math.Round((dt2-dt1).TotalSeconds,MidpointRounding.AwayFromZero);
	}
}
