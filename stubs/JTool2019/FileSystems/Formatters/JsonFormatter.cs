// Stands in for the JTool2019 library: writes and reads an object as JSON through Newtonsoft.Json.
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JTool.FileSystems.Formatters
{
    public class JsonFormatter
    {
        private readonly Type _type;
        private readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            ContractResolver = new SerializableResolver(),
        };

        public JsonFormatter(Type type)
        {
            _type = type;
        }

        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, _type, _settings);
        }

        public object Deserialize(string json)
        {
            return JsonConvert.DeserializeObject(json, _type, _settings);
        }

        /// <summary>
        /// Goes through GetObjectData and the (SerializationInfo, StreamingContext) constructor of
        /// every ISerializable type, [Serializable] or not.
        /// </summary>
        private class SerializableResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                return typeof(ISerializable).IsAssignableFrom(objectType)
                    ? CreateISerializableContract(objectType)
                    : base.CreateContract(objectType);
            }
        }
    }
}
