/*
 * Analytics event with a name and optional parameters, categories and value.
 */
using System.Collections.Generic;

namespace Zaltanix.Core.Analytics
{
    public class DesignEvent : IEvent
    {
        public readonly string Name;
        /// <summary>
        /// Nullable, so a value that is left out stays null instead of becoming 0.
        /// </summary>
        public readonly float? Value;
        public readonly IDictionary<string,string> Parameters;
        public readonly IList<string> Categories;

        public DesignEvent(string name, IDictionary<string,string> parameters = null, IList<string> categories = null, float? value = null)
        {
            Name = name;
            Parameters = parameters;
            Categories = categories;
            Value = value;
        }
    }
}
