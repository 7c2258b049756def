using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UniRx;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// <para>
	/// One of our stat decorators. This particular one locks maximum and minimum value of a decorated
	/// instance of IStat. This returns a new StatModifier instance with a changed value if
	/// '<i>value</i> + <i>CurrentValue</i> of target stat' is greater than '<i>BaseValue</i>
	/// of target stat' OR '<i>value</i> + <i>CurrentValue</i> of target stat' is less than 0.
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
	public class MaxAndMinStatLockerDecorator : IStat
	{
		/// <summary>
		/// Every call is forwarded to this stat; the decorator only rewrites modifiers before
		/// passing them on.
		/// </summary>
		private IStat statBase;

		public StatType Type => statBase.Type;

		/// <summary>
		/// Maps each modifier the caller passed in to the clamped replacements sent in its place,
		/// so deleting the caller's modifier removes what was actually applied.
		/// </summary>
		private Dictionary<StatModifier, List<StatModifier>> modifiers = new Dictionary<StatModifier, List<StatModifier>>();

		/// <summary>
		/// Constructor for the new MaxAndMinStatLockerDecorator instance
		/// </summary>
		/// <param name="statToDecorate">Stat to decorate</param>
		public MaxAndMinStatLockerDecorator(IStat statToDecorate)
		{
			statBase = statToDecorate;
		}

		public void AddModifier(StatModifier modifier)
		{
			// Null modifiers skip clamping and the bookkeeping map and go straight to the wrapped
			// stat.
			if (modifier.IsNull())
			{
				statBase.AddModifier(modifier);
				return;
			}
			
			StatModifier modifierToAdd = modifier;
			
			// Decorate Value
			if (modifier is AddStatModifier)
			{
				// If stat's base value goes above max stat limit - decorate modifier value to fit within the bounds
				if (statBase.GetCurrentValue() + modifier.GetValue() > statBase.GetBaseValue())
				{
					// Replaces the modifier with one that lands exactly on the base value.
					// Example: base 100, current 90, add 30 gives an add of 10.
					modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, statBase.GetBaseValue() - statBase.GetCurrentValue(), modifier.IsPermanent, modifier.valueType);

					// The same modifier instance can be added more than once, so each clamped
					// replacement is appended to a list rather than overwriting the entry.
					if (modifiers.ContainsKey(modifier))
					{
						modifiers[modifier].Add(modifierToAdd);
					}
					else
					{
						modifiers.Add(modifier, new List<StatModifier>() {modifierToAdd});
					}
				}
				// If stat's base value goes below 0 - decorate modifier value to fit within the bounds
				else if (statBase.GetCurrentValue() + modifier.GetValue() < 0)
				{
					// Brings the value to exactly zero. Example: current 20, add -50 gives an add
					// of -20.
					modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, -statBase.GetCurrentValue(), modifier.IsPermanent, modifier.valueType);
					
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
				// If stat's base value goes above max stat limit - decorate modifier value to fit within the bounds
				float value = statBase.GetCurrentValue() + statBase.GetCurrentValue() * modifier.GetValue();
				// The projected value treats the multiply value as a fraction of the current
				// value. Example: current 50, value 0.5 gives 75.
				if (value > statBase.GetBaseValue())
				{
					// Even a multiply modifier is swapped for an add modifier when clamped, so the
					// wrapped stat only ever sees an add in that case.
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
				// If stat's base value goes below 0 - decorate modifier value to fit within the bounds
				else if (value < 0)
				{
					modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, -statBase.GetCurrentValue(), modifier.IsPermanent, modifier.valueType);
					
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
			
			// Whether or not it was clamped, exactly one modifier reaches the wrapped stat for
			// each call.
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

		/// <summary>
		/// The replacement map is emptied here as well, so no entries stay in it after a clear.
		/// </summary>
		public void ClearModifiers()
		{
			statBase.ClearModifiers();
			modifiers.Clear();
		}

		public void DeleteModifier(StatModifier modifier)
		{
			// A modifier that was clamped is removed through its replacements; one that was not
			// clamped is removed as is.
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
