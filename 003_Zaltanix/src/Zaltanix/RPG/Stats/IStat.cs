/*
 * A stat of one StatType whose values are kept per EStatValueType layer and changed by modifiers;
 * observables report current-value changes, drops and filtered values.
 */
using System;

namespace Zaltanix.RPG.Stats
{
    public interface IStat
    {
        StatType Type { get; }

        float GetValue(EStatValueType valueType);
        float GetBaseValue();
        float GetCurrentValue();

        void AddModifier(StatModifier modifier);
        void DeleteModifier(StatModifier modifier);
        void ClearModifiers();

        UniRx.IObservable<float> OnValueDecreased();
        UniRx.IObservable<float> SubscribeOnValueChange();
        UniRx.IObservable<float> Where(Func<float, bool> predicate);
    }
}
