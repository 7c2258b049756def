/*
 * Maps achievement names to App Store ids for iOS; only "ACHIEVEMENT_01" is known, and every other
 * name gets an empty string.
 */
using Zaltanix.Frameworks.Achievements.Model;
using UnityEngine;

namespace zaltanix.game.Achievements
{
    public class iOSAchievementsContainer : IAchievementsContainer
    {
        public string GetAchivementNativeId(string name)
        {
            if (name == "ACHIEVEMENT_01")
            {
                return "<AppStore Achievement Code here>";
            }
            return string.Empty;
        }
    }
}
