using System.Collections.Generic;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>
    /// A dictionary whose callers lock <see cref="SyncRoot"/>; the copying members take the lock themselves.
    /// Reading a missing key gives the default value (null) instead of throwing.
    /// </summary>
    public class SafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SafeDictionary(int capacity) : base(capacity) { }

        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }

        public object SyncRoot { get; } = new object();

        public TValue[] ValuesInArray
        {
            get { lock (SyncRoot) return Values.ToArray(); }
        }

        /// <summary>Copies the keys into <paramref name="array"/> from <paramref name="index"/> on.</summary>
        public void CopyKeys(TKey[] array, int index)
        {
            lock (SyncRoot) Keys.CopyTo(array, index);
        }
    }
}
