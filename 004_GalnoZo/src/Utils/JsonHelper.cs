using Newtonsoft.Json;

namespace GalnoZo.Utils
{
    /// <summary>
    /// JSON 文本与对象的转换
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 对象转为JSON文本
        /// </summary>
        public static string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// JSON文本转为对象; empty text gives the default value.
        /// </summary>
        public static T FromJSON<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
