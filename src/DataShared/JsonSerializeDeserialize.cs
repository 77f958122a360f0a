using System.IO;

namespace DataShared
{
    public class JsonSerializeDeserialize
    {
        /// <summary>
        /// read a json file and deserialize its content
        /// </summary>
        public static T Deserialize<T>(string filePath)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(File.ReadAllText(filePath));
        }
    }
}
