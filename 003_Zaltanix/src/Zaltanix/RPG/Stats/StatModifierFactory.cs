using System.Globalization;

namespace Zaltanix.RPG.Stats
{
    /// <summary>
    /// Builds a modifier from its text in the data: "10" adds 10, "10%" adds ten percent of the
    /// layer below (rounded when asked); empty text gives a modifier that does nothing.
    /// </summary>
    public class StatModifierFactory
    {
        public StatModifier Parse(string text, StatType type, bool permanent, bool rounded, EStatValueType valueType)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new NullModifier();
            }

            text = text.Trim();
            string id = type + ":" + text;

            if (text.EndsWith("%"))
            {
                float percentage = ParseValue(text.Substring(0, text.Length - 1));
                if (rounded)
                {
                    return new RoundedPercentageStatModifier(type, id, percentage, permanent, valueType);
                }
                return new PercentageStatModifier(type, id, percentage, permanent, valueType);
            }

            return new AddStatModifier(type, id, ParseValue(text), permanent, valueType);
        }

        private static float ParseValue(string text)
        {
            return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
