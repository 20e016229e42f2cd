using System;
using Newtonsoft.Json;

namespace NetLib
{
    /// <summary>
    /// JSON text of the messages and data files.
    /// </summary>
    public class MyJson
    {
        public static String Serialize(Object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(String value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
