namespace zaltanix.corebase
{
    public class ChestStaticModel
    {
        public string id;
        /// <summary>
        /// Seconds it takes to open.
        /// </summary>
        public int time_to_open;
    }
}
