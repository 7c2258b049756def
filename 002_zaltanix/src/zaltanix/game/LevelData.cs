/*
 * Model that pairs a text string with a settable Id for use as an IModel.
 */
using Zaltanix.Frameworks.MVC;

namespace zaltanix.game {
    public class LevelData : IModel {
        public string text;
        public string Id { get; set; }
    }
}
