// Stand-in for the MiniJSON library (the class MiniJSON and its MiniJsonExtensions); System.Text.Json does the parsing and writing.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
    // Objects come back as Hashtable, arrays as ArrayList, numbers as double; text that is not JSON gives null.
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Value(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static string jsonEncode(object json)
    {
        MemoryStream ms = new MemoryStream();
        using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            Write(w, json);
        }
        return Encoding.UTF8.GetString(ms.ToArray());
    }

    private static object Value(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable h = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    h[p.Name] = Value(p.Value);
                }
                return h;
            case JsonValueKind.Array:
                ArrayList a = new ArrayList();
                foreach (JsonElement i in e.EnumerateArray())
                {
                    a.Add(Value(i));
                }
                return a;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    private static void Write(Utf8JsonWriter w, object v)
    {
        if (v == null)
        {
            w.WriteNullValue();
        }
        else if (v is string || v is char)
        {
            w.WriteStringValue(v.ToString());
        }
        else if (v is bool)
        {
            w.WriteBooleanValue((bool)v);
        }
        else if (v is IDictionary)
        {
            w.WriteStartObject();
            foreach (DictionaryEntry e in (IDictionary)v)
            {
                w.WritePropertyName(e.Key.ToString());
                Write(w, e.Value);
            }
            w.WriteEndObject();
        }
        else if (v is IEnumerable)
        {
            w.WriteStartArray();
            foreach (object o in (IEnumerable)v)
            {
                Write(w, o);
            }
            w.WriteEndArray();
        }
        else if (v is ulong)
        {
            w.WriteNumberValue((ulong)v);
        }
        else if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long)
        {
            w.WriteNumberValue(Convert.ToInt64(v));
        }
        else if (v is float)
        {
            w.WriteNumberValue((float)v);
        }
        else if (v is double)
        {
            w.WriteNumberValue((double)v);
        }
        else if (v is decimal)
        {
            w.WriteNumberValue((decimal)v);
        }
        else
        {
            w.WriteStringValue(v.ToString());
        }
    }
}

public static class MiniJsonExtensions
{
    public static string toJson(this Hashtable obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }
}
