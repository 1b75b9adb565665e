using System.Collections.Generic;

namespace Zentevik.GALNENIA.SpeechExec.Core.Extensions
{
    public static class DictionaryExtension
    {
        /// <summary>The value stored under the key, or the type's default (null for strings) when there is none.</summary>
        public static TValue GetValueIfExist<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary != null && dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}
