namespace Dortanor
{
	/// <summary>
	/// Countdown formatting for the HUD timers.
	/// </summary>
	public static class ExtensionMethods
	{
		public enum TIME_UNIT
		{
			HOURS,
			MINUTES,
			SECONDS
		}

		/// <summary>
		/// Writes the seconds as two-digit fields from the largest unit down to the smallest, e.g.
		/// 3725 from HOURS to SECONDS gives "01:02:05" and from HOURS to MINUTES "01:02". The
		/// largest unit holds everything above it; negative times show as zero.
		/// </summary>
		public static string ToCronometer(this float seconds, TIME_UNIT from, TIME_UNIT to)
		{
			long total = seconds > 0 ? (long)seconds : 0;
			var text = "";
			for (var unit = from; unit <= to; unit++)
			{
				long value;
				switch (unit)
				{
					case TIME_UNIT.HOURS:
						value = total / 3600;
						break;
					case TIME_UNIT.MINUTES:
						value = from == TIME_UNIT.MINUTES ? total / 60 : total / 60 % 60;
						break;
					default:
						value = from == TIME_UNIT.SECONDS ? total : total % 60;
						break;
				}
				text += (text.Length > 0 ? ":" : "") + value.ToString("00");
			}
			return text;
		}

		public static string ToCronometer(this int seconds, TIME_UNIT from, TIME_UNIT to)
		{
			return ((float)seconds).ToCronometer(from, to);
		}
	}
}
