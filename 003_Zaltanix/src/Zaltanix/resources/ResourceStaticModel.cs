using System;

namespace zaltanix.resources
{
	/// <summary>
	/// Static definition of one resource. premium_rate is the premium currency one unit is worth
	/// (for "time", one second).
	/// </summary>
	public class ResourceStaticModel
	{
		public String id;
		public bool premium;
		public int min_warehouse_capacity;
		public double premium_rate;
	}
}
