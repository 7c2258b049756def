/*
 * Plain data for one progress record: its id and current level.
 */
namespace Zaltanix.Core.Game.Base.Model.Progress
{
    public class ProgressDynamicModel
    {
        public string id;
        public int currentLevel;

    }
}
