/*
 * Progress model whose Id reads and writes the id of the dynamic data given to the constructor;
 * null data makes Id throw.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Progress
{
    public class Progress: IModel    {
        public string Id
        {
            get => Data.id;
            set => Data.id = value;
        }
        // Dynamic Data
        public ProgressDynamicModel Data { get; private set; }
        public Progress( ProgressDynamicModel data) {
            Data = data;
        }
    }
}
