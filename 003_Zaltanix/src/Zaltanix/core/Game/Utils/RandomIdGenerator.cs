/*
 * Builds ids from ID, a UTC timestamp, a dash, and a random number from 100000 to int.MaxValue
 * minus 1.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UnityEngine;

namespace Zaltanix.Core.Game.Utils {
    public class RandomIdGenerator : MonoBehaviour {  
        public static string GenerateNewId() {
            return "ID" + DateTimeExtensions.ToTimestamp(System.DateTime.UtcNow) + "-" + Random.Range(100000, int.MaxValue);
        }
    }
}
