using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UniRx;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// <para>
	/// One of our stat decorators. This particular one locks maximum value of a decorated instance of IStat.
	/// This returns a new StatModifier instance with a changed value if '<i>value</i> + <i>CurrentValue</i>
	/// of target stat' is greater than '<i>BaseValue</i> of target stat'.
	/// </para>
	/// 
	/// <para>
	/// If addition of modifier's value to stat's current value does not exceeds bounds, then
	/// the original modifier is returned instead.
	/// </para>
	/// </summary>
	/// <seealso>
	///   <cref>Zaltanix.RPG.Stats.IStat <see cref="Zaltanix.RPG.Stats.IStat"/> </cref>
	/// </seealso>
	public class MaxStatLockerDecorator : IStat
	{
		/// <summary>
		/// Same scheme as the max-and-min locker, with only the upper bound enforced.
		/// </summary>
		private IStat statBase;

		public StatType Type => statBase.Type;

		/// <summary>
		/// Maps each caller modifier to the clamped replacements added in its place, so deletion
		/// can find them.
		/// </summary>
		private Dictionary<StatModifier, List<StatModifier>> modifiers = new Dictionary<StatModifier, List<StatModifier>>();

		/// <summary>
		/// Constructor for the new MaxStatLockerDecorator instance
		/// </summary>
		/// <param name="statToDecorate">Stat to decorate</param>
		public MaxStatLockerDecorator(IStat statToDecorate)
		{
			statBase = statToDecorate;
		}

		public void AddModifier(StatModifier modifier)
		{
			if (modifier.IsNull())
			{
				statBase.AddModifier(modifier);
				return;
			}

			StatModifier modifierToAdd = modifier;
			
			if (modifier is AddStatModifier)
			{
				// If stat base value goes above max stat limit - decorate modifier value to fit within the bounds
				if (statBase.GetCurrentValue() + modifier.GetValue() > statBase.GetBaseValue())
				{
					// Example: base 100, current 95, add 20 gives an add of 5, so the value ends
					// at exactly 100.
					modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, statBase.GetBaseValue() - statBase.GetCurrentValue(), modifier.IsPermanent, modifier.valueType);

					if (modifiers.ContainsKey(modifier))
					{
						modifiers[modifier].Add(modifierToAdd);
					}
					else
					{
						modifiers.Add(modifier, new List<StatModifier>() {modifierToAdd});
					}
				}
			}
			else if (modifier is MultiplyStatModifier)
			{
				// If stat base value goes above max stat limit - decorate modifier value to fit within the bounds
				if (statBase.GetCurrentValue() + statBase.GetCurrentValue() * modifier.GetValue() > statBase.GetBaseValue())
				{
					// Projected value for multiply is current × (1 + value). For example, current
					// 80 and value 0.5 project to 120, which gives an add of 20.
					modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, statBase.GetBaseValue() - statBase.GetCurrentValue(), modifier.IsPermanent, modifier.valueType);
					
					if (modifiers.ContainsKey(modifier))
					{
						modifiers[modifier].Add(modifierToAdd);
					}
					else
					{
						modifiers.Add(modifier, new List<StatModifier>() {modifierToAdd});
					}
				}
			}
			
			// An unclamped modifier, or a non-add, non-multiply one, is forwarded unchanged and is
			// recorded in the map as itself.
			if (ReferenceEquals(modifierToAdd, modifier))
			{
				if (modifiers.ContainsKey(modifier))
				{
					modifiers[modifier].Add(modifierToAdd);
				}
				else
				{
					modifiers.Add(modifier, new List<StatModifier>() {modifierToAdd});
				}
			}
			statBase.AddModifier(modifierToAdd);
		}

		public void ClearModifiers()
		{
			statBase.ClearModifiers();
			modifiers.Clear();
		}

		public void DeleteModifier(StatModifier modifier)
		{
			if (modifiers.TryGetValue(modifier, out List<StatModifier> decoratedModifiers))
			{
				for (int i = 0; i < decoratedModifiers.Count; i++)
				{
					statBase.DeleteModifier(decoratedModifiers[i]);
				}
				
				modifiers.Remove(modifier);
			}
			else
			{
				statBase.DeleteModifier(modifier);
			}
		}

		public float GetValue(EStatValueType valueType) => statBase.GetValue(valueType);

		public float GetBaseValue() => statBase.GetBaseValue();
		public float GetCurrentValue() => statBase.GetCurrentValue();
		public UniRx.IObservable<float> OnValueDecreased() => statBase.OnValueDecreased();
		public UniRx.IObservable<float> SubscribeOnValueChange() => statBase.SubscribeOnValueChange();
		public UniRx.IObservable<float> Where(Func<float, bool> predicate) => statBase.Where(predicate);
	}
}
