/*
 * Saved state of one generator: ids, level, product index, purchase counts and multipliers. The
 * multipliers start at 1 and the queue size at 4 unless overwritten.
 */
namespace Zaltanix.IdleMarket.Saves
{
	public class GeneratorSaveModel
	{
		public int maxPeopleInQueue = 4;
		public double speedMultiplier = 1d;
		public double costMultiplier = 1d;
		public double productionMultiplier = 1d;
		public string id;
		public string templateId;
		public int level;
		public int productIndex;
		public int employeesBought;
		public int employeesGifted;
		public int camerasBought;
		public int securityBought;
		public int researchLevel;

		public float[] employeesTimeLeft;
	}
}
