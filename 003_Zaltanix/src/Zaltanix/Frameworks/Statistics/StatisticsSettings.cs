/*
 * ScriptableObject asset, created from the editor's asset menu, that holds a list of statistic key
 * strings.
 */
using UnityEngine;

namespace Zaltanix.Frameworks.Statistics
{
    [CreateAssetMenu(fileName = "StatisticsSettings", menuName = "Zaltanix/Statistics Settings")]
    public class StatisticsSettings : ScriptableObject
    {
        public string[] keys;
    }
}
