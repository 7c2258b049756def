/*
 * Holds one category's list of possible prizes, each wrapped as a PrizeCategory built from a raw
 * parsed definition entry. GetRandomPrize picks one prize with equal chance. RemoveJsonFromPrizes
 * drops every entry with a given json so that it can no longer be drawn. The __hx_ methods give
 * the Haxe runtime dynamic access to prizes and the two methods, keyed by field-name hashes.
 */
using haxe.root;
using haxe.lang;

namespace zaltanix.gacha
{
	public class Category : haxe.lang.HxObject
	{
		/// <summary>
		/// Skips all setup, so prizes stays null until it is assigned.
		/// </summary>
		public Category(haxe.lang.EmptyObject empty)
		{
		}

		public Category(Array prizeArray)
		{
			zaltanix.gacha.Category.__hx_ctor_zaltanix_gacha_Category(this, prizeArray);
		}

		public static void __hx_ctor_zaltanix_gacha_Category(zaltanix.gacha.Category __hx_this, Array prizeArray)
		{
			__hx_this.prizes = new Array();
			{
				int _g = 0;
				// Copies the entries in order, so prizes keeps the order of the definition.
				while ((_g < prizeArray.length))
				{
					object prize = prizeArray.__get(_g); _g++;
					__hx_this.prizes.insert(__hx_this.prizes.length, new zaltanix.gacha.PrizeCategory(prize));
				}
			}
		}

		public Array prizes;

		public virtual zaltanix.gacha.PrizeCategory GetRandomPrize()
		{
			// Uniform pick: with 4 prizes, each one has a 1 in 4 chance.
			int rnd = Std.random(this.prizes.length);
			return ((zaltanix.gacha.PrizeCategory) (this.prizes.__get(rnd)));
		}

		public virtual void RemoveJsonFromPrizes(string json)
		{
			Array tmpPrizes = new Array();
			// Pops from the end and inserts at the front, so the prizes that remain keep their
			// original order: [a,b,c] with b removed becomes [a,c].
			while ((this.prizes.length > 0))
			{
				zaltanix.gacha.PrizeCategory prize = ((zaltanix.gacha.PrizeCategory) (this.prizes.pop()));
				// The match is exact and case-sensitive, and every entry with that json is
				// removed, not just the first.
				if ((!(string.Equals(prize.json, json))))
				{
					tmpPrizes.insert(0, prize);
				}

			}

			this.prizes = tmpPrizes;
		}

		public override object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				case 829087137:
				{
					this.prizes = ((Array) (value) );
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
				case 1695837369:
				{
					return new haxe.lang.Closure(this, "GetRandomPrize", 1695837369);
				}


				case 829087137:
				{
					return this.prizes;
				}


				case 1722316407:
				{
					return new haxe.lang.Closure(this, "RemoveJsonFromPrizes", 1722316407);
				}


				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}

			}

		}

		public override object __hx_invokeField(string field, int hash, Array dynargs)
		{
			switch (hash)
			{
				// The method returns nothing, so the switch breaks and the call returns null.
				case 1722316407:
				{
					this.RemoveJsonFromPrizes(Runtime.toString(dynargs.__get(0)));
					break;
				}


				case 1695837369:
				{
					return this.GetRandomPrize();
				}


				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}

			}

			return null;
		}

		public override void __hx_getFields(Array baseArr)
		{
			baseArr.push("prizes");
			base.__hx_getFields(baseArr);
		}

	}
}
