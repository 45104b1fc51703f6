using Newtonsoft.Json;

namespace Mivorio.Empresarial.Utilitarios
{
    public static class UtilitarioJson
    {
        public static T DesserializarJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Newtonsoft.Json honours the objects' ShouldSerialize methods and JsonProperty names.
        /// </summary>
        public static string SerializarParaJson(object objeto)
        {
            return JsonConvert.SerializeObject(objeto);
        }
    }
}
