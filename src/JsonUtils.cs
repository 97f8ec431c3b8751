namespace PELDEBEX.Library.CommonLibrary
{
    using System.IO;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    /// <summary>
    /// Extension methods to support <see cref="Newtonsoft.Json"/> Json writer
    /// </summary>
    public static class JsonUtils
    {
        /// <summary>
        /// Deserializes the JSON structure contained by the specified
        /// string into an instance of the specified type.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the object to deserialize.
        /// </typeparam>
        /// <param name="jsonString">The JSON string to deserialize.</param>
        /// <returns>The deserialized object from the JSON string, or the default value when the string is null.</returns>
        public static T FromJson<T>(this string jsonString)
        {
            // Null input gives default(T), which is null for reference types and zero for value
            // types. An empty string still reaches the deserializer.
            if (jsonString == null)
            {
                return default(T);
            }

            // Camel-case names and UTC dates must match the settings used by ToJson so that values
            // round-trip.
            var jsonSerializerSetting = new JsonSerializerSettings 
            { 
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            return JsonConvert.DeserializeObject<T>(jsonString, jsonSerializerSetting);
        }

        /// <summary>
        /// Converts the JSON file to the Json Object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonFile">The json file.</param>
        /// <returns></returns>
        public static T FromJsonFile<T>(string jsonFile)
        {
            // The same settings as the string methods, so files and strings are read and written
            // alike.
            var serializer = new JsonSerializer
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            // Disposing the reader closes the file even when deserialization throws.
            using (var file = File.OpenText(jsonFile))
            {
                return serializer.Deserialize<T>(new JsonTextReader(file));
            }
        }

        /// <summary>
        /// Serializes the specified object to a JSON string.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the object to convert to JSON.
        /// </typeparam>
        /// <param name="obj">The object to be serialized.</param>
        /// <returns>The JSON string representation of the object.</returns>
        public static string ToJson<T>(this T obj)
        {
            var jsonSerializerSetting = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(), 
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            return JsonConvert.SerializeObject(obj, jsonSerializerSetting);
        }

        /// <summary>
        /// Creates the Json file from the Object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">The dynamic Object.</param>
        /// <param name="jsonFile">The json file.</param>
        public static void ToJsonFile<T>(T obj, string jsonFile)
        {
            var serializer = new JsonSerializer
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(), 
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            // CreateText overwrites any existing file.
            using (var file = File.CreateText(jsonFile))
            {
                // Disposing the file writer flushes the buffered output; the JsonTextWriter itself
                // is never flushed or closed.
                serializer.Serialize(new JsonTextWriter(file), obj);
            }
        }
    }
}
