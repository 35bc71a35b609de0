using System.Collections;
using System.Collections.Generic;

namespace LitJson
{
    /// <summary>
    /// The app's small JSON reader, on LitJson: objects as Dictionary&lt;string, object&gt;, arrays as
    /// List&lt;object&gt;, strings, numbers (long when integral, else double), true/false and null.
    /// </summary>
    public static class MiniJSONS
    {
        /// <summary>
        /// The value of the JSON text, or null when the text is not JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                return ToValue(JsonMapper.ToObject(json));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToValue(JsonData data)
        {
            if (data == null)
            {
                return null;
            }
            if (data.IsObject)
            {
                Dictionary<string, object> obj = new Dictionary<string, object>();
                IDictionaryEnumerator entries = data.Enumerator();
                while (entries.MoveNext())
                {
                    obj[(string)entries.Key] = ToValue((JsonData)entries.Value);
                }
                return obj;
            }
            if (data.IsArray)
            {
                List<object> list = new List<object>();
                for (int i = 0; i < data.Count; i++)
                {
                    list.Add(ToValue(data[i]));
                }
                return list;
            }
            if (data.IsString)
            {
                return (string)data;
            }
            if (data.IsBoolean)
            {
                return (bool)data;
            }
            if (data.IsDouble)
            {
                return (double)data;
            }
            if (data.IsInt)
            {
                return (long)(int)data;
            }
            if (data.IsLong)
            {
                return (long)data;
            }
            // Text with no value, such as "".
            return null;
        }
    }
}
