using System.Collections.Generic;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// The entries joined by the separator, e.g. "A/B".
        /// </summary>
        public static string ToReadableString<T>(this IEnumerable<T> collection, string separator)
        {
            return string.Join(separator, collection);
        }
    }
}
