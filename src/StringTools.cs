using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public static class StringTools
{
    /// <summary>
    /// Query string for the account API: the parameters sorted by key (ordinal), each written as
    /// key=value with the value url-encoded (RFC 3986, Uri.EscapeDataString), joined by '&', then
    /// "&sign=" and md5 (lower-case hex) of everything before "&sign" followed by the key.
    /// Example: {email:a@b.c, password:x} with key K gives
    /// "email=a%40b.c&password=x&sign=" + md5("email=a%40b.c&password=x" + "K").
    /// </summary>
    public static string EncryptVars(Hashtable vars, string key)
    {
        List<string> keys = new List<string>();
        foreach (object k in vars.Keys)
        {
            keys.Add(k.ToString());
        }
        keys.Sort(StringComparer.Ordinal);

        StringBuilder sb = new StringBuilder();
        foreach (string k in keys)
        {
            if (sb.Length > 0)
            {
                sb.Append('&');
            }
            object v = vars[k];
            sb.Append(Uri.EscapeDataString(k)).Append('=').Append(Uri.EscapeDataString(v == null ? string.Empty : v.ToString()));
        }
        string query = sb.ToString();
        return query + "&sign=" + md5(query + key);
    }

    /// <summary>
    /// Decodes %XX escapes and '+' as a space.
    /// </summary>
    public static string urlDecode(string str)
    {
        return WebUtility.UrlDecode(str);
    }

    /// <summary>
    /// md5 of the UTF-8 bytes as 32 lower-case hex digits.
    /// </summary>
    public static string md5(string str)
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
            sb.Append(b.ToString("x2"));
        return sb.ToString();
    }
}
