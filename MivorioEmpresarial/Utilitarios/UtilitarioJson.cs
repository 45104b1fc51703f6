using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivorio.Empresarial.Utilitarios
{
    public static class UtilitarioJson
    {
        private static readonly JsonSerializerSettings _configuracoes = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            Converters = { new ConversorJsonParaTexto() }
        };

        /// <summary>
        /// A null or blank text gives default(T). A JSON object or array met where a string is
        /// expected is kept as its JSON text: SQL Server writes a FOR JSON column nested in another
        /// FOR JSON query as JSON, not as a string.
        /// </summary>
        public static T DesserializarJson<T>(this string json)
        {
            return string.IsNullOrWhiteSpace(json) ? default : JsonConvert.DeserializeObject<T>(json, _configuracoes);
        }

        /// <summary>
        /// Newtonsoft.Json honours the objects' ShouldSerialize methods and JsonProperty names.
        /// </summary>
        public static string SerializarParaJson(object objeto)
        {
            return JsonConvert.SerializeObject(objeto);
        }

        private sealed class ConversorJsonParaTexto : JsonConverter<string>
        {
            public override bool CanWrite => false;

            public override string ReadJson(JsonReader reader, Type objectType, string existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                return reader.TokenType == JsonToken.StartObject || reader.TokenType == JsonToken.StartArray
                    ? JToken.Load(reader).ToString(Formatting.None)
                    : Convert.ToString(reader.Value, CultureInfo.InvariantCulture);
            }

            public override void WriteJson(JsonWriter writer, string value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
