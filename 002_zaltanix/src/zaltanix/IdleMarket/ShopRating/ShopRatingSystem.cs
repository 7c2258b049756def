/*
 * Turns a shop's progress into a star rating from 1 to 5. The instance method reads the level,
 * employee and research values and their maxima from a GeneratorModel. It gets the points target
 * from the market's evolution value and passes everything to the static overload. That overload
 * turns each progress into capped points, adds them up, maps the sum onto 1–5 and truncates the
 * result to two decimals.
 */
using System;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using UnityEngine;

namespace Zaltanix.IdleMarket.ShopRating
{
	public class ShopRatingSystem : IDisposable
	{
		private const int INITIAL_SHOP_LEVEL      = 1;
		private const int INITIAL_EMPLOYEES_COUNT = 1;
		private const int INITIAL_SALARIES_LEVEL  = 0;
		/// <summary>
		/// These are the points for full progress in each factor; at most 3000 in total.
		/// </summary>
		private const int MAX_SHOP_LEVEL_POINTS   = 2000;
		private const int MAX_EMPLOYEES_POINTS    = 600;
		private const int MAX_SALARIES_POINTS     = 400;

		protected readonly MarketSystem _marketSystem;

		public ShopRatingSystem( MarketSystem marketSystem )
		{
			_marketSystem = marketSystem;
		}

		public void Initialize()
		{
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// MarketSystem must already hold a model, because the points target depends on its
		/// evolution value.
		/// </summary>
		public float CalculateRating( GeneratorModel shopModel )
		{
			int generatorLevel     = shopModel.level;
			int employeesCount     = shopModel.TotalEmployees;
			int salariesLevel      = shopModel.researchLevel;
			int maxGeneratorLevel  = shopModel.MaxLevel;
			int maxEmployees       = shopModel.MaxEmployees;
			int maxSalariesLevel   = shopModel.MaxResearchLevel;
			int pointsForMaxRating = shopModel.GetPointsForMaxRating( _marketSystem.GetModel().evolution );

			return CalculateRating( generatorLevel, employeesCount, salariesLevel, maxGeneratorLevel, maxEmployees, maxSalariesLevel, pointsForMaxRating );
		}

		public static float CalculateRating( int generatorLevel, int employeesCount, int salariesLevel, int maxGeneratorLevel, int maxEmployees, int maxSalariesLevel, int pointsForMaxRating )
		{
			int shopLevelPoints = CalculateShopLevelPoints( generatorLevel, maxGeneratorLevel );
			int employeesPoints = CalculateEmployeesPoints( employeesCount, maxEmployees );
			int salariesPoints  = CalculateSalariesPoints( salariesLevel, maxSalariesLevel );

			return Truncate( CalculateRating( shopLevelPoints + employeesPoints + salariesPoints, pointsForMaxRating ), 2 );
		}

		/// <summary>
		/// Progress counts from level 1, so level 1 scores 0. For example, level 11 of a maximum of
		/// 21 gives 10/20 = 0.5, which is 1000 points. Mathf.Lerp clamps progress to 0..1.
		/// </summary>
		private static int CalculateShopLevelPoints( int generatorLevel, int maxGeneratorLevel )
		{
			float progress = (float) ( generatorLevel - INITIAL_SHOP_LEVEL ) / ( maxGeneratorLevel - INITIAL_SHOP_LEVEL );
			return Mathf.FloorToInt( Mathf.Lerp( 0f, MAX_SHOP_LEVEL_POINTS, progress ) );
		}

		private static int CalculateEmployeesPoints( int employeesCount, int maxEmployees )
		{
			float progress = (float) ( employeesCount - INITIAL_EMPLOYEES_COUNT ) / ( maxEmployees - INITIAL_EMPLOYEES_COUNT );
			return Mathf.FloorToInt( Mathf.Lerp( 0f, MAX_EMPLOYEES_POINTS, progress ) );
		}

		private static int CalculateSalariesPoints( int salariesLevel, int maxSalariesLevel )
		{
			float progress = (float) ( salariesLevel - INITIAL_SALARIES_LEVEL ) / ( maxSalariesLevel - INITIAL_SALARIES_LEVEL );
			return Mathf.FloorToInt( Mathf.Lerp( 0f, MAX_SALARIES_POINTS, progress ) );
		}

		/// <summary>
		/// Mathf.Lerp clamps, so a total at or above the target gives 5 and a total of 0 gives 1.
		/// For example, 1500 of 3000 gives 1 + 4 × 0.5 = 3.
		/// </summary>
		private static float CalculateRating( int totalPoints, int pointsForMaxRating )
		{
			return Mathf.Lerp( 1f, 5f, (float) totalPoints / pointsForMaxRating );
		}

		/// <summary>
		/// Cuts digits toward zero instead of rounding: 3.456 becomes 345.6, then 345, then 3.45.
		/// </summary>
		public static float Truncate( float value, int decimals = 2 )
		{
			double factor = Math.Pow( 10, decimals );
			return (float) ( Math.Truncate( factor * value ) / factor );
		}
	}
}
