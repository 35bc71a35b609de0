using System.Collections;

namespace LitJson
{
    /// <summary>
    /// JsonData members the app calls that LitJson 0.19.0 does not have.
    /// </summary>
    public static class JsonDataExtensions
    {
        /// <summary>
        /// True when data is an object with the key; false for any other kind of data.
        /// </summary>
        public static bool Contains(this JsonData data, string key)
        {
            return data != null && data.IsObject && data.ContainsKey(key);
        }

        /// <summary>
        /// Walks an object's members as DictionaryEntry (key string, value JsonData).
        /// </summary>
        public static IDictionaryEnumerator Enumerator(this JsonData data)
        {
            return ((IDictionary)data).GetEnumerator();
        }
    }
}
