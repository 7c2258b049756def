/*
 * Sale model that reads timing and in-app id from its dynamic data and price from an assigned
 * in-app definition.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Sales
{
    public class Sale : ISale
    {
        public string Id
        {
            get => Data.id;
            set => Data.id = value;
        }

        public SaleDynamicModel Data { get; private set; }

        public string InAppId => Data.in_app;
        /// <summary>
        /// Must be set before Price or IsWarehouseFilled is used, since both read it directly.
        /// </summary>
        public zaltanix.corebase.InAppStaticModel InApp { get; set; }

        public int StartTime => Data.start_time;
        public int EndTime => Data.end_time;
        public float Price => InApp.pseudoprice;

        public virtual void AssociateWith(SaleDynamicModel data)
        {
            Data = data;
        }

        public bool IsWarehouseFilled(string resourceName)
        {
            return InApp.IsWarehouseFilled(resourceName);
        }
    }
}
