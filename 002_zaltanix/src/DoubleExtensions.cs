using System;

public static class DoubleExtensions
{
	/// <summary>
	/// Rounds to the given count of significant figures: 123456 with 3 gives 123000.
	/// </summary>
	public static double RoundToMostSignificantFigures(this double value, int figures)
	{
		if (value == 0)
		{
			return value;
		}
		int magnitude = (int)Math.Floor(Math.Log10(Math.Abs(value))) + 1 - figures;
		if (magnitude >= 0)
		{
			double scale = Math.Pow(10, magnitude);
			return Math.Round(value / scale) * scale;
		}
		double inverse = Math.Pow(10, -magnitude);
		return Math.Round(value * inverse) / inverse;
	}
}
