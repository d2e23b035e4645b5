/*
 * Wraps Json.NET serialization and deserialization with shared settings: indented output on write,
 * and a caller-chosen type-name handling and contract resolver on both sides. Both default to
 * TypeNameHandling.All, which writes $type metadata so that polymorphic objects read back as their
 * concrete types. Data written with one setting should be read with a matching one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DRARITEC.Config
{
    public static class JsonUtils
    {
        // Json
        public static string GetJsonString(object input, TypeNameHandling typeNameHandling = TypeNameHandling.All, IContractResolver contractResolver = null)
        {
            // A null ContractResolver leaves Json.NET using its default contract resolver.
            JsonSerializerSettings settings = new JsonSerializerSettings
                                              {
                                                  TypeNameHandling = typeNameHandling,
                                                  ContractResolver = contractResolver
                                              };
            return JsonConvert.SerializeObject(input, Formatting.Indented, settings);
        }

        public static T GetObjectFromJson<T>(string input, TypeNameHandling typeNameHandling = TypeNameHandling.All, IContractResolver contractResolver = null)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
                                              {
                                                  TypeNameHandling = typeNameHandling,
                                                  ContractResolver = contractResolver
                                              };
            // With All, the $type entries in the input choose the concrete types that get created,
            // and those types must be resolvable in the loaded assemblies.
            return JsonConvert.DeserializeObject<T>(input, settings);
        }
    }
}
