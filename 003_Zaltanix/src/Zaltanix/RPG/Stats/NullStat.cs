using System;
using UniRx;

namespace Zaltanix.RPG.Stats
{
    /// <summary>
    /// <para>
    /// Default stat. Does nothing and does not throw any errors.
    /// </para>
    /// 
    /// <para>
    /// Is returned when trying to find a stat of unsupported type.
    /// </para>
    /// </summary>
    public class NullStat : IStat
    {
        /// <summary>
        /// Reads all return 0 and observables complete without values, so callers need no null
        /// checks.
        /// </summary>
        public StatType Type => StatType.NONE;

        public float GetValue(EStatValueType valueType) => 0;
        public float GetBaseValue() => 0;
        public float GetCurrentValue() => 0;

        public void AddModifier(StatModifier modifier)
        {
        }

        public void DeleteModifier(StatModifier modifier)
        {
        }

        public void ClearModifiers()
        {
        }

        /// <summary>
        /// Subscribers get completion immediately and never receive a value.
        /// </summary>
        public UniRx.IObservable<float> OnValueDecreased() => Observable.Empty<float>();

        public UniRx.IObservable<float> SubscribeOnValueChange() => Observable.Empty<float>();

        public UniRx.IObservable<float> Where(Func<float, bool> predicate) => Observable.Empty<float>();

        /// <summary>
        /// Internal so only this assembly can create instances.
        /// </summary>
        internal NullStat()
        {
        }
    }
}
