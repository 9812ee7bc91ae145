using Newtonsoft.Json;

namespace PELDEBEX.Utils.Json
{
    /// <summary>
    /// Turns objects into JSON text and back with Newtonsoft.Json; [DataContract] types keep their
    /// [DataMember] names, and a private parameterless constructor builds the object.
    /// </summary>
    public static class JsonUtils
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }
    }
}
