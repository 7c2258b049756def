using zaltanix.ranking;

namespace Zaltanix.Game
{
    /// <summary>
    /// Closes the generic controller over RankingModel for DI binding.
    /// </summary>
    public class RankingController : RankingController<RankingModel>
    {

    }
}
