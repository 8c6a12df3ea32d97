// Stand-in for JsonFx's static API, handing on to Newtonsoft.Json (public fields and properties).
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return string.IsNullOrEmpty(value) ? default(T) : JsonConvert.DeserializeObject<T>(value);
        }
    }
}
