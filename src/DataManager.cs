/// <summary>
/// Static wrappers that turn objects into JSON text and back through the JsonFx writer and reader.
/// </summary>
public static class DataManager
{
    public static string Serialize(object data)
    {
        return JsonFx.Json.JsonWriter.Serialize(data);
    }

    public static T Deserialize<T>(string json)
    {
        return JsonFx.Json.JsonReader.Deserialize<T>(json);
    }
}
