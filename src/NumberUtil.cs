using System;
using System.Globalization;

public static class NumberUtil
{
    private static readonly Random random = new Random();
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// A random integer from min to max, both included.
    /// </summary>
    public static int randomInt(int min, int max)
    {
        return random.Next(min, max + 1);
    }

    /// <summary>
    /// Thousands separated by commas: "1234567" gives "1,234,567". Text that is not a whole number
    /// is returned as it is.
    /// </summary>
    public static string formatAddDou(string num)
    {
        long value;
        if (!long.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return num;
        }
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Shortens a whole number with K, M, B or T. A number that already fits in maxLength
    /// characters (the sign included) is kept; with maxLength 0 every number from 1000 up is
    /// shortened. At most two decimals are kept, cut rather than rounded, and fewer when
    /// maxLength asks: ("1234567", 0) gives "1.23M", ("1234567", 4) gives "1.2M".
    /// </summary>
    public static string formatLongNumber(string num, int maxLength = 0)
    {
        long value;
        if (!long.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return num;
        }
        if (maxLength > 0 && num.Length <= maxLength)
        {
            return num;
        }
        decimal d = value;
        int unit = 0;
        while (Math.Abs(d) >= 1000 && unit < units.Length - 1)
        {
            d /= 1000;
            unit++;
        }
        if (unit == 0)
        {
            return num;
        }
        string ret = null;
        for (int decimals = 2; decimals >= 0; decimals--)
        {
            decimal scale = (decimal)Math.Pow(10, decimals);
            decimal cut = Math.Truncate(d * scale) / scale;
            ret = cut.ToString("0.##", CultureInfo.InvariantCulture) + units[unit];
            if (maxLength <= 0 || ret.Length <= maxLength)
            {
                break;
            }
        }
        return ret;
    }
}
