/*
 * Describes one prize slot in a chest: the category to draw from, how many prizes it may yield,
 * the chance of each draw, whether its results are highlighted, and the range a result's value is
 * taken from. The range comes from force_qty, a string holding either one number or a min-max
 * pair. GetMin and GetMax parse it on every call, and GetFinalQuantity picks a value between them,
 * bounds included. GachaController.Launch reads probability and lowers qty, and PrizeResult copies
 * highlight and the range.
 */
using haxe.lang;
using haxe.root;

namespace zaltanix.gacha
{
	public class PrizeChest : haxe.lang.HxObject
	{
		public PrizeChest(haxe.lang.EmptyObject empty)
		{
		}

		public PrizeChest(object definition)
		{
			zaltanix.gacha.PrizeChest.__hx_ctor_zaltanix_gacha_PrizeChest(this, ((object) (definition) ));
		}

		public static void __hx_ctor_zaltanix_gacha_PrizeChest(zaltanix.gacha.PrizeChest __hx_this, object definition)
		{
			__hx_this.category = Runtime.toString(Runtime.getField(definition, "category", 762063614, false));
			// qty is a remaining count: Launch lowers it on this object each time the slot yields
			// a prize.
			__hx_this.qty = Runtime.toInt(Runtime.getField(definition, "qty", 5645366, false));
			__hx_this.force_qty = Runtime.toString(Runtime.getField(definition, "force_qty", 1502407842, false));
			// Without a probability key, every roll passes, so only qty limits the slot.
			if (haxe.root.Reflect.hasField(definition, "probability"))
			{
				__hx_this.probability = Runtime.toDouble(Runtime.getField(definition, "probability", 198567605, false));
			}
			else
			{
				__hx_this.probability = 1;
			}

			// The definition key is read as hightlight, so a key spelled highlight is ignored and
			// the field stays false.
			if (haxe.root.Reflect.hasField(definition, "hightlight"))
			{
				__hx_this.highlight = Runtime.toBool(Runtime.getField(definition, "hightlight", 1638619332, false));
			}
			else
			{
				__hx_this.highlight = false;
			}

		}

		public string category;

		/// <summary>
		/// A count of 0 or less means the slot yields nothing in Launch.
		/// </summary>
		public int qty;

		public string force_qty;

		public double probability;

		public bool highlight;

		public virtual int GetFinalQuantity()
		{
			// Inclusive range: force_qty 3-7 gives Std.random(5)+3, so 3 to 7, and a single number
			// 4 gives Std.random(1)+4, always 4.
			return (Std.random(((this.GetMax() + 1) - this.GetMin())) + this.GetMin());
		}

		public virtual int GetMin()
		{
			// Without a dash, the single number serves as both min and max.
			if ((StringExt.indexOf(this.force_qty, "-", null) == -1))
			{
				return Runtime.toInt(Std.parseInt(this.force_qty));
			}

			// Splits on the dash and takes the first part, so 3-7 gives 3 here and 7 in GetMax.
			return Runtime.toInt(Std.parseInt(Runtime.toString(StringExt.split(this.force_qty, "-").__get(0))));
		}

		public virtual int GetMax()
		{
			if ((StringExt.indexOf(this.force_qty, "-", null) == -1))
			{
				return Runtime.toInt(Std.parseInt(this.force_qty));
			}

			return Runtime.toInt(Std.parseInt(Runtime.toString(StringExt.split(this.force_qty, "-").__get(1))));
		}

		/// <summary>
		/// On the numeric path, qty is truncated to int while probability keeps the double.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			switch (hash)
			{
				case 5645366:
				{
					this.qty = ((int) (value) );
					return value;
				}


				case 198567605:
				{
					this.probability = ((double) (value) );
					return value;
				}


				default:
				{
					return base.__hx_setField_f(field, hash, value, handleProperties);
				}

			}

		}

		public override object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				// Runtime access uses the field name highlight, not the hightlight key read from
				// the definition.
				case 1828738612:
				{
					this.highlight = ((bool) (Runtime.toBool(value)) );
					return value;
				}


				case 198567605:
				{
					this.probability = ((double) (Runtime.toDouble(value)) );
					return value;
				}


				case 1502407842:
				{
					this.force_qty = ((string) (Runtime.toString(value)) );
					return value;
				}


				case 5645366:
				{
					this.qty = ((int) (Runtime.toInt(value)) );
					return value;
				}


				case 762063614:
				{
					this.category = ((string) (Runtime.toString(value)) );
					return value;
				}


				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}

			}

		}

		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1471592398:
				{
					return new haxe.lang.Closure(this, "GetMax", 1471592398);
				}


				case 1471594172:
				{
					return new haxe.lang.Closure(this, "GetMin", 1471594172);
				}


				case 99045067:
				{
					return new haxe.lang.Closure(this, "GetFinalQuantity", 99045067);
				}


				case 1828738612:
				{
					return this.highlight;
				}


				case 198567605:
				{
					return this.probability;
				}


				case 1502407842:
				{
					return this.force_qty;
				}


				case 5645366:
				{
					return this.qty;
				}


				case 762063614:
				{
					return this.category;
				}


				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}

			}

		}

		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			switch (hash)
			{
				case 5645366:
				{
					return ((double) (this.qty) );
				}


				case 198567605:
				{
					return this.probability;
				}


				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}

			}

		}

		/// <summary>
		/// All three methods take no arguments, so dynargs is not read.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, Array dynargs)
		{
			switch (hash)
			{
				case 1471592398:
				{
					return this.GetMax();
				}


				case 1471594172:
				{
					return this.GetMin();
				}


				case 99045067:
				{
					return this.GetFinalQuantity();
				}


				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}

			}

		}

		public override void __hx_getFields(Array baseArr)
		{
			baseArr.push("highlight");
			baseArr.push("probability");
			baseArr.push("force_qty");
			baseArr.push("qty");
			baseArr.push("category");
			base.__hx_getFields(baseArr);
		}

	}
}
