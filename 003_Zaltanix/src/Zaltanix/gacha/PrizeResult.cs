/*
 * Holds one drawn prize: a type and json picked from a category, a value drawn from the slot's
 * quantity range, and that range's min and max. GachaController.Launch uses min and max to clamp
 * values when it forces a chest total. The constructor does the drawing, so each PrizeResult built
 * with a slot and a category is a fresh random roll. Launch compares type and json to spot repeats
 * and prints these objects as its JSON output.
 */
using haxe.lang;
using haxe.root;

namespace zaltanix.gacha
{
	public class PrizeResult : haxe.lang.HxObject
	{
		public PrizeResult(haxe.lang.EmptyObject empty)
		{
		}

		public PrizeResult(zaltanix.gacha.PrizeChest chestPrize, zaltanix.gacha.Category category)
		{
			zaltanix.gacha.PrizeResult.__hx_ctor_zaltanix_gacha_PrizeResult(this, chestPrize, category);
		}

		public static void __hx_ctor_zaltanix_gacha_PrizeResult(zaltanix.gacha.PrizeResult __hx_this, zaltanix.gacha.PrizeChest chestPrize, zaltanix.gacha.Category category)
		{
			// A null slot gives an empty result with value 0; Launch creates one this way as a
			// starting value before any draw.
			if ((chestPrize == null))
			{
				__hx_this.value = 0;
				return;
			}

			// With a non-null slot, category is used at once, so it must not be null.
			zaltanix.gacha.PrizeCategory pCategory = category.GetRandomPrize();
			string prizeJson = null;
			__hx_this.type = pCategory.type;
			// A json starting with % is a list: %a,b,c drops the % and picks a, b or c with equal
			// chance.
			if ((!(pCategory.json.StartsWith("%"))))
			{
				prizeJson = pCategory.json;
			}
			else
			{
				Array jsonData = StringExt.split(StringExt.substr(pCategory.json, 1, null), ",");
				prizeJson = Runtime.toString(jsonData.__get(Std.random(jsonData.length)));
			}

			__hx_this.json = prizeJson;
			__hx_this.highlight = chestPrize.highlight;
			// value is rolled once here, and min and max parse force_qty again, so force_qty 3-7
			// might give value 5, min 3 and max 7.
			__hx_this.value = chestPrize.GetFinalQuantity();
			__hx_this.min = chestPrize.GetMin();
			__hx_this.max = chestPrize.GetMax();
		}

		public string type;

		/// <summary>
		/// Starts inside min and max; the forced-total pass in Launch moves it but clamps it to
		/// those bounds.
		/// </summary>
		public int value;

		public bool highlight;

		public string json;

		public int max;

		public int min;

		/// <summary>
		/// On the numeric path, doubles are truncated to int for min, max and value.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			switch (hash)
			{
				case 5443986:
				{
					this.min = ((int) (value) );
					return value;
				}


				case 5442212:
				{
					this.max = ((int) (value) );
					return value;
				}


				case 834174833:
				{
					this.value = ((int) (value) );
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
				case 5443986:
				{
					this.min = ((int) (Runtime.toInt(value)) );
					return value;
				}


				case 5442212:
				{
					this.max = ((int) (Runtime.toInt(value)) );
					return value;
				}


				case 1181237800:
				{
					this.json = ((string) (Runtime.toString(value)) );
					return value;
				}


				case 1828738612:
				{
					this.highlight = ((bool) (Runtime.toBool(value)) );
					return value;
				}


				case 834174833:
				{
					this.value = ((int) (Runtime.toInt(value)) );
					return value;
				}


				case 1292432058:
				{
					this.type = ((string) (Runtime.toString(value)) );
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
				case 5443986:
				{
					return this.min;
				}


				case 5442212:
				{
					return this.max;
				}


				case 1181237800:
				{
					return this.json;
				}


				case 1828738612:
				{
					return this.highlight;
				}


				case 834174833:
				{
					return this.value;
				}


				case 1292432058:
				{
					return this.type;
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
				case 5443986:
				{
					return ((double) (this.min) );
				}


				case 5442212:
				{
					return ((double) (this.max) );
				}


				case 834174833:
				{
					return ((double) (this.value) );
				}


				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}

			}

		}

		public override void __hx_getFields(Array baseArr)
		{
			baseArr.push("min");
			baseArr.push("max");
			baseArr.push("json");
			baseArr.push("highlight");
			baseArr.push("value");
			baseArr.push("type");
			base.__hx_getFields(baseArr);
		}

	}
}
