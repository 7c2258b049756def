/*
 * Mutable per-instance building state; Building reads its int flag fields as true when nonzero.
 */
namespace zaltanix.buildings
{
	public class BuildingDynamicModel
	{
		public string id;
		public string templateId;
		public int level;
		public int storedResources;
		public int lastProductionTime;
		public int startBuildTime;
		public int bIsBuilding;
		public int bIsBoosted;
		public int boostStartTime;
		public int position;
	}
}
