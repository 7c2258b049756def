/*
 * Fixed data for one spawned bus: its generated id and how many clients it carries.
 */
namespace Zaltanix.IdleMarket.Boosters.Bus
{
    public class BusBoosterModel
    {
        public readonly string Id;
        public readonly int PeopleInsideCount;

        public BusBoosterModel(string id, int peopleInsideCount)
        {
            Id = id;
            PeopleInsideCount = peopleInsideCount;
        }
    }
}
