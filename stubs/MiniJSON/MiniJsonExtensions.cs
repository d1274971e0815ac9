// Stands in for Prime31's MiniJSON (MiniJsonExtensions): JSON text to and from Hashtable / ArrayList, over System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJsonExtensions
{
    /// <summary>
    /// The JSON object as a Hashtable, or null when the text is not a JSON object. Integral numbers come
    /// back as long, other numbers as double, arrays as ArrayList.
    /// </summary>
    public static Hashtable hashtableFromJson(this string json)
    {
        return Parse(json) as Hashtable;
    }

    /// <summary>
    /// The JSON array as an ArrayList, or null when the text is not a JSON array.
    /// </summary>
    public static ArrayList arrayListFromJson(this string json)
    {
        return Parse(json) as ArrayList;
    }

    public static string toJson(this Hashtable h)
    {
        return Write(h);
    }

    private static object Parse(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }

        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Read(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
        catch (FormatException)
        {
            return null;
        }
    }

    private static object Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable h = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    h[p.Name] = Read(p.Value);
                }
                return h;

            case JsonValueKind.Array:
                ArrayList a = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    a.Add(Read(item));
                }
                return a;

            case JsonValueKind.String:
                return e.GetString();

            case JsonValueKind.Number:
                long l;
                if (e.TryGetInt64(out l))
                {
                    return l;
                }
                return e.GetDouble();

            case JsonValueKind.True:
                return true;

            case JsonValueKind.False:
                return false;

            default:
                return null;
        }
    }

    private static string Write(object value)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                WriteValue(writer, value);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// Dictionaries become objects (keys as text), other collections arrays, numbers numbers (a
    /// non-finite one null); enums and any other value are written as their text.
    /// </summary>
    private static void WriteValue(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is string)
        {
            writer.WriteStringValue((string)value);
        }
        else if (value is IDictionary)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                WriteValue(writer, entry.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is IEnumerable)
        {
            writer.WriteStartArray();
            foreach (object item in (IEnumerable)value)
            {
                WriteValue(writer, item);
            }
            writer.WriteEndArray();
        }
        else if (value is Enum)
        {
            writer.WriteStringValue(value.ToString());
        }
        else
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean:
                    writer.WriteBooleanValue((bool)value);
                    break;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    writer.WriteNumberValue(Convert.ToInt64(value));
                    break;
                case TypeCode.UInt64:
                    writer.WriteNumberValue((ulong)value);
                    break;
                case TypeCode.Single:
                    float f = (float)value;
                    if (float.IsFinite(f)) writer.WriteNumberValue(f); else writer.WriteNullValue();
                    break;
                case TypeCode.Double:
                    double d = (double)value;
                    if (double.IsFinite(d)) writer.WriteNumberValue(d); else writer.WriteNullValue();
                    break;
                case TypeCode.Decimal:
                    writer.WriteNumberValue((decimal)value);
                    break;
                default:
                    writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }
    }
}
