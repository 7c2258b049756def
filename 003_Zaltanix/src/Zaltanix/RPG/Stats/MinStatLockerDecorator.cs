using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UniRx;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// <para>
	/// One of our stat decorators. This particular one locks minimum value of a decorated instance of IStat.
	/// This returns a new StatModifier instance with a changed value if '<i>value</i> + <i>CurrentValue</i>
	/// of target stat' is less than minimum value.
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
	public class MinStatLockerDecorator : IStat
	{
		private IStat statBase;
		private float minValue;
		/// <summary>
		/// The absolute value of the given minimum.
		/// </summary>
		private float absMinValue;

		public StatType Type => statBase.Type;

		private Dictionary<StatModifier, List<StatModifier>> modifiers = new Dictionary<StatModifier, List<StatModifier>>();

		/// <summary>
		/// Constructor for the new MinStatLockerDecorator instance
		/// </summary>
		/// <param name="statToDecorate">Stat to decorate</param>
		/// <param name="minValue">Minimum value of the stat</param>
		public MinStatLockerDecorator(IStat statToDecorate, float minValue)
		{
			statBase = statToDecorate;
			this.minValue = minValue;
			absMinValue = System.Math.Abs(minValue);
		}

		public void AddModifier(StatModifier modifier)
		{
			if (modifier.IsNull())
			{
				statBase.AddModifier(modifier);
				return;
			}

			StatModifier modifierToAdd = modifier;
			// Computed before the type check, from the current value and the minimum.
			// Example: current 10, minimum -5 gives 15.
			float decorateValue = statBase.GetCurrentValue() - minValue;

			if (modifier is AddStatModifier)
			{
				// If stat base value goes below min stat limit - decorate modifier value to fit within the bounds
				if (statBase.GetCurrentValue() + modifier.GetValue() < minValue)
				{
					// Example: current 10, minimum -5 gives an add of -15, which moves the value
					// to -5.
					modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, -decorateValue, modifier.IsPermanent, modifier.valueType);
					
					// Repeated adds of the same instance all accumulate under one key.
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
				// If stat base value goes below min stat limit - decorate modifier value to fit within the bounds
				if (statBase.GetCurrentValue() + statBase.GetCurrentValue() * modifier.GetValue() < minValue)
				{
					// Uses the same replacement amount as the add branch, whatever the multiply
					// value is.
					modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, -decorateValue, modifier.IsPermanent, modifier.valueType);
					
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
			
			// Exactly one modifier is forwarded per call.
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

		/// <summary>
		/// Deletes every replacement recorded for the modifier, then forgets the entry.
		/// </summary>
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
