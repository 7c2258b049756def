/*
 * Item warehouse whose reference resolution accepts every item as valid without linking anything.
 */
namespace zaltanix.corebase
{
    /// <summary>
    /// <para>Manages Item warehouse</para>
    /// </summary>
    public class ItemWarehouse : DataWarehouse<Item>
    {
        protected override bool ResolveReferences(Item model)
        {
            return true;
        }
    }
}
