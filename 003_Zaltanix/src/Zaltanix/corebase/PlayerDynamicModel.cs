/*
 * Saved player data: its id and the ids of its characters, empty by default.
 */
namespace zaltanix.corebase
{
    public class PlayerDynamicModel
    {
        public string id;
        public string[] ownedCharactersId = new string[0];
    }
}
