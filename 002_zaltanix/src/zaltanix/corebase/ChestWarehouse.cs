using UnityEngine;
using zaltanix.corebase;

namespace zaltanix.corebase
{
    /// <summary>
    /// <para>Manages chests warehouse</para>
    /// </summary>
    public class ChestWarehouse : DataWarehouse<ChestModel>
    {
    }
}
