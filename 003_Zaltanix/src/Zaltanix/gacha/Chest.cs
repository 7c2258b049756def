/*
 * Models one weighted chest of a gacha, read from a parsed definition object. It holds an id, a
 * draw weight, an optional forced total with the columns that total applies to, and its prize
 * slots as PrizeChest entries. GachaController sums the weights to pick a chest and walks the
 * prizes to fill numbered result columns. It then uses force_total and force_qty_columns to adjust
 * the values. The __hx_ methods expose the fields by name hash; the _f variants handle the numeric
 * fields as doubles.
 */
using haxe.root;
using haxe.lang;

namespace zaltanix.gacha
{
	public class Chest : haxe.lang.HxObject
	{
		public Chest(haxe.lang.EmptyObject empty)
		{
		}

		public Chest(object def)
		{
			zaltanix.gacha.Chest.__hx_ctor_zaltanix_gacha_Chest(this, ((object) (def) ));
		}

		public static void __hx_ctor_zaltanix_gacha_Chest(zaltanix.gacha.Chest __hx_this, object def)
		{
			// Both arrays start empty, so a definition without force_total_columns still leaves an
			// empty column list and no column is forced.
			__hx_this.force_qty_columns = new Array();
			__hx_this.prizes = new Array();
			__hx_this.id = Runtime.toString(Runtime.getField(def, "id", 23515, false));
			__hx_this.weight = Runtime.toInt(Runtime.getField(def, "weight", 27685240, false));
			// A force_total of 0 or less turns off the total adjustment in GachaController.Launch.
			__hx_this.force_total = Runtime.toInt(Runtime.getField(def, "force_total", 1056771888, false));
			// The key read from the definition is force_total_columns, although the field it fills
			// is named force_qty_columns.
			if (haxe.root.Reflect.hasField(def, "force_total_columns"))
			{
				__hx_this.force_qty_columns = ((Array) (Runtime.getField(def, "force_total_columns", 1668924814, false)) );
			}

			// Unlike force_total_columns, prizes is read without a presence check, so the
			// definition must contain this array.
			Array temp_prizes = ((Array) (Runtime.getField(def, "prizes", 829087137, false)) );
			{
				int _g = 0;
				while ((_g < temp_prizes.length))
				{
					object prize = temp_prizes.__get(_g); _g++;
					__hx_this.prizes.insert(__hx_this.prizes.length, new zaltanix.gacha.PrizeChest(prize));
				}
			}
		}

		public string id;

		/// <summary>
		/// Relative draw chance: in a gacha with weights 3 and 1, the first chest is picked three
		/// times as often as the second.
		/// </summary>
		public int weight;

		public int force_total;

		public Array prizes;

		/// <summary>
		/// Column numbers start at 1 and follow prize order, so column 2 holds the results of the
		/// second prize slot; results in these columns count toward force_total.
		/// </summary>
		public Array force_qty_columns;

		/// <summary>
		/// On the numeric path, doubles are truncated to int for weight and force_total, so 2.9
		/// becomes 2.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			switch (hash)
			{
				case 27685240:
				{
					this.weight = ((int) (value) );
					return value;
				}


				case 1056771888:
				{
					this.force_total = ((int) (value) );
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
				case 2083480832:
				{
					this.force_qty_columns = ((Array) (value) );
					return value;
				}


				case 829087137:
				{
					this.prizes = ((Array) (value) );
					return value;
				}


				case 1056771888:
				{
					this.force_total = ((int) (Runtime.toInt(value)) );
					return value;
				}


				case 27685240:
				{
					this.weight = ((int) (Runtime.toInt(value)) );
					return value;
				}


				case 23515:
				{
					this.id = ((string) (Runtime.toString(value)) );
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
				case 2083480832:
				{
					return this.force_qty_columns;
				}


				case 829087137:
				{
					return this.prizes;
				}


				case 1056771888:
				{
					return this.force_total;
				}


				case 27685240:
				{
					return this.weight;
				}


				case 23515:
				{
					return this.id;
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
				case 27685240:
				{
					return ((double) (this.weight) );
				}


				case 1056771888:
				{
					return ((double) (this.force_total) );
				}


				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}

			}

		}

		public override void __hx_getFields(Array baseArr)
		{
			baseArr.push("force_qty_columns");
			baseArr.push("prizes");
			baseArr.push("force_total");
			baseArr.push("weight");
			baseArr.push("id");
			base.__hx_getFields(baseArr);
		}

	}
}
