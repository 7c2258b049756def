/*
 * Serializable progress record: a tutorial counts as completed once LastCompletedStep reaches
 * Steps, e.g. 5 of 5; with Steps at 0 it is complete from the start.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tutorial
{
    [System.Serializable]
    public class Tutorial
    {
        public ETutorial Id;
        public int Steps;
        [ShowInInspector, ReadOnly]
        public int LastCompletedStep;
        [ShowInInspector, ReadOnly]
        public bool IsCompleted => LastCompletedStep >= Steps;

        [HideInInspector] public string ProgressId => Id.ToString();
    }
}
