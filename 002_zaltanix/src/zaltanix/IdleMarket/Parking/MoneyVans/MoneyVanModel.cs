/*
 * Holds a money van's id and multiplier, set once in the constructor and read-only from outside.
 */
namespace Zaltanix.IdleMarket.Parking.MoneyVans
{
    public class MoneyVanModel
    {
        public int Id { get; private set; }
        public float Multiplier { get; private set; }

        protected MoneyVanStaticModel Template { get; private set; }

        public MoneyVanModel(int id, float multiplier)
        {
            Id = id;
            Multiplier = multiplier;
        }
    }
}
