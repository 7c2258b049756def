/*
 * Keeps one float per value layer, with the top layer reported through UniRx. Modifiers apply
 * themselves through ApplyTo and are undone through UnApplyFrom. The stat remembers only the
 * non-permanent ones, so DeleteModifier and ClearModifiers can undo them.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace Zaltanix.RPG.Stats
{
    /// <summary>
    /// A value kept in layers (see EStatValueType). The base layer is the stat's full value and the
    /// top layer its current value; setting a layer moves the layers above it by the same amount.
    /// </summary>
    public class Stat : IStat
    {
        /// <summary>
        /// Indexed by (int)EStatValueType, so the enum's values must run from 0 upward in layer
        /// order; the last entry is the current value.
        /// </summary>
        private readonly float[] values;
        private readonly List<StatModifier> modifiers = new List<StatModifier>();
        /// <summary>
        /// A ReactiveProperty gives new subscribers the current value and emits only when the value
        /// actually changes.
        /// </summary>
        private readonly ReactiveProperty<float> rxCurrentValue;
        private readonly Subject<float> rxDecreased = new Subject<float>();

        public StatType Type { get; private set; }

        public Stat(StatType type, float value)
        {
            Type = type;
            // All layers start at the given value: new Stat(HP, 100) gives [100, 100, 100].
            values = new float[Enum.GetValues(typeof(EStatValueType)).Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = value;
            }
            rxCurrentValue = new ReactiveProperty<float>(value);
        }

        public float GetValue(EStatValueType valueType) => values[(int)valueType];
        public float GetBaseValue() => values[0];
        public float GetCurrentValue() => values[values.Length - 1];

        /// <summary>
        /// Starting from [100, 100, 100], setting Modified to 120 gives delta 20 and [100, 120,
        /// 120], with no decrease event. Setting Base to 90 then gives delta -10 and [90, 110,
        /// 110], and the decrease subject emits 110.
        /// </summary>
        internal void InternalSetValue(EStatValueType valueType, float value)
        {
            float previous = GetCurrentValue();
            float delta = value - values[(int)valueType];
            for (int i = (int)valueType; i < values.Length; i++)
            {
                values[i] += delta;
            }

            rxCurrentValue.Value = GetCurrentValue();
            if (GetCurrentValue() < previous)
            {
                rxDecreased.OnNext(GetCurrentValue());
            }
        }

        /// <summary>
        /// Applies first, then lists only non-permanent modifiers; adding the same one twice
        /// applies it twice and lists it twice.
        /// </summary>
        public void AddModifier(StatModifier modifier)
        {
            modifier.ApplyTo(this);
            if (!modifier.IsPermanent)
            {
                modifiers.Add(modifier);
            }
        }

        /// <summary>
        /// Undoes a modifier only if it was listed, so permanent or unknown modifiers stay applied;
        /// Remove takes out one occurrence.
        /// </summary>
        public void DeleteModifier(StatModifier modifier)
        {
            if (modifiers.Remove(modifier))
            {
                modifier.UnApplyFrom(this);
            }
        }

        /// <summary>
        /// Undoes modifiers newest first, the reverse of the order they were added.
        /// </summary>
        public void ClearModifiers()
        {
            for (int i = modifiers.Count - 1; i >= 0; i--)
            {
                modifiers[i].UnApplyFrom(this);
            }
            modifiers.Clear();
        }

        public UniRx.IObservable<float> OnValueDecreased() => rxDecreased;
        public UniRx.IObservable<float> SubscribeOnValueChange() => rxCurrentValue;
        public UniRx.IObservable<float> Where(Func<float, bool> predicate) => rxCurrentValue.Where(predicate);
    }
}
