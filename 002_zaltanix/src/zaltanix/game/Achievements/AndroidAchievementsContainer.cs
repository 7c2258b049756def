/*
 * Maps the game's achievement names to Google Play achievement ids for Android. The lookup is an
 * exact, case-sensitive match over eighteen names: nine evolution steps and nine categories. Any
 * other name gets an empty string instead of an exception, so callers must treat an empty result
 * as an unknown achievement.
 */
using Zaltanix.Frameworks.Achievements.Model;
using UnityEngine;

namespace zaltanix.game.Achievements
{
    public class AndroidAchievementsContainer : IAchievementsContainer
    {
        public string GetAchivementNativeId(string name)
        {
            // Names must match exactly; for example, "EVOLUTION_3" resolves but "Evolution_3"
            // falls through to the empty result.
            switch (name){
                case "EVOLUTION_1":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_1>";
                case "EVOLUTION_2":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_2>";
                case "EVOLUTION_3":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_3>";
                case "EVOLUTION_4":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_4>";
                case "EVOLUTION_5":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_5>";
                case "EVOLUTION_6":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_6>";
                case "EVOLUTION_7":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_7>";
                case "EVOLUTION_8":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_8>";
                case "EVOLUTION_9":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_9>";
                case "BAKERY":             return "<GOOGLE_PLAY_ACHIEVEMENT_ID_BAKERY>";
                case "MEAT":               return "<GOOGLE_PLAY_ACHIEVEMENT_ID_MEAT>";
                case "CARS":               return "<GOOGLE_PLAY_ACHIEVEMENT_ID_CARS>";
                case "CLOTHING":           return "<GOOGLE_PLAY_ACHIEVEMENT_ID_CLOTHING>";
                case "ELECTRONICS":        return "<GOOGLE_PLAY_ACHIEVEMENT_ID_ELECTRONICS>";
                case "JEWEL":              return "<GOOGLE_PLAY_ACHIEVEMENT_ID_JEWEL>";
                case "FRAGANCE":           return "<GOOGLE_PLAY_ACHIEVEMENT_ID_FRAGANCE>";
                case "FISH":               return "<GOOGLE_PLAY_ACHIEVEMENT_ID_FISH>";
                case "SMARTPHONE":         return "<GOOGLE_PLAY_ACHIEVEMENT_ID_SMARTPHONE>";
            }
            // Reached for any name not listed above, including null, because a switch on a null
            // string matches no case.
            return string.Empty;
        }
    }
}
