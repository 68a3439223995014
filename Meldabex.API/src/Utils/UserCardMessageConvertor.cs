/*
 * Json.NET converter that reads UserCardMessage. A string token becomes null, and an object is
 * deserialized normally. Writing through it is not supported.
 */
using System;
using Newtonsoft.Json;
using Meldabex.API.Models;
using Meldabex.API.Models.UserModels;


namespace Meldabex.API.Utils
{
    public class UserCardMessageConvertor : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserCardMessage);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // если пришла строка, то сразу возвращаем null
            // т.к. если Id = 0 сервер вернет Message в виде строки
            if (reader.TokenType == JsonToken.String)
            {
                return null;
            }

            // The reader is still on the object's opening token here, so the serializer reads the
            // whole object.
            return serializer.Deserialize<UserCardMessage>(reader);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Serializing a UserCardMessage through this converter always throws.
            throw new NotSupportedException();
        }
    }
}
