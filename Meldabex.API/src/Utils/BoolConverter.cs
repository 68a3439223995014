using System;
using Newtonsoft.Json;

namespace Meldabex.API.Utils
{
    /// <summary>
    /// Reads a flag that the ticket system sends as a JSON bool, a number or a string ("Y"/"N",
    /// "1"/"0", "true"/"false", any case). Null or an empty string keeps the value already set,
    /// so a ticket without the flag stays active. Writes a plain JSON bool.
    /// </summary>
    public class BoolConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool) || objectType == typeof(bool?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Boolean:
                    return (bool)reader.Value;
                case JsonToken.Integer:
                    return Convert.ToInt64(reader.Value) != 0;
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return existingValue;
                case JsonToken.String:
                    var text = ((string)reader.Value).Trim();
                    if (text.Length == 0)
                    {
                        return existingValue;
                    }
                    switch (text.ToUpperInvariant())
                    {
                        case "Y":
                        case "YES":
                        case "1":
                        case "TRUE":
                            return true;
                        case "N":
                        case "NO":
                        case "0":
                        case "FALSE":
                            return false;
                    }
                    break;
            }

            throw new JsonSerializationException(
                $"Cannot read {reader.TokenType} '{reader.Value}' as a bool at {reader.Path}.");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteValue((bool)value);
        }
    }
}
