using System.Collections.Generic;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Core.Extensions
{
    public static class CollectionExtension
    {
        /// <summary>True when both collections hold the same items, each as often, in any order.</summary>
        public static bool CollectionsEqual<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            List<T> rest = second.ToList();
            foreach (T item in first)
            {
                if (!rest.Remove(item))
                    return false;
            }
            return rest.Count == 0;
        }
    }
}
