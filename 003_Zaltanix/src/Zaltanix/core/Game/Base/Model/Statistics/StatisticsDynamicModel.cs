/*
 * Holds one statistic's id with an integer and a string value, and reads the string back as the
 * integer's text when the string is empty.
 */
namespace Zaltanix.Core.Game.Base.Model.Statistics
{
	public class StatisticsDynamicModel
	{
		public string id;
		public int int_value;
		public string string_value;

		public int GetIntValue()
		{
			return int_value;
		}

		public string GetStringValue()
		{
			if(string_value == "")
			{
				return int_value.ToString();
			}
			else
			{
				return string_value;
			}
		}
	}
}
