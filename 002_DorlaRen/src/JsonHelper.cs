/*
 * Wraps Json.NET with null-tolerant helpers: ToJSON turns null into "{}", and FromJSON returns
 * default for null or empty text and logs and swallows parse errors.
 */
using DormeTia;
using Newtonsoft.Json;
using System;

namespace DorlaRen
{
    public class JsonHelper
    {
        public static string ToJSON(object o)
        {
            if (o == null)
                return "{}";
            else
                return JsonConvert.SerializeObject(o);
        }

        public static T FromJSON<T>(string input)
        {
            try
            {
                if (string.IsNullOrEmpty(input))
                {
                    return default;
                }
                // Ignoring nulls keeps property initializers, such as empty-string defaults, when
                // the JSON carries null.
                var setting = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

                return JsonConvert.DeserializeObject<T>(input, setting);
            }
            catch(Exception ex)
            {
                LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "FromJSON", ex.Message);
                return default;
            }
        }
    }
}
