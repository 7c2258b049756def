/*
 * Describes one drawable prize in a category: a type and an optional json string, read from a
 * parsed definition object. PrizeResult reads both fields when a category is drawn, and
 * Category.RemoveJsonFromPrizes matches on json. The __hx_ methods expose the two fields to the
 * Haxe runtime by name hash.
 */
using haxe.root;
using haxe.lang;

namespace zaltanix.gacha
{
    public class PrizeCategory : haxe.lang.HxObject
    {
        public PrizeCategory(haxe.lang.EmptyObject empty)
        {
        }

        public PrizeCategory(object definition)
        {
            zaltanix.gacha.PrizeCategory.__hx_ctor_zaltanix_gacha_PrizeCategory(this, definition);
        }

        public static void __hx_ctor_zaltanix_gacha_PrizeCategory(zaltanix.gacha.PrizeCategory __hx_this, object definition)
        {
            __hx_this.type = Runtime.toString(Runtime.getField(definition, "type", 1292432058, false));
            if (haxe.root.Reflect.hasField(definition, "json"))
            {
                __hx_this.json = Runtime.toString(Runtime.getField(definition, "json", 1181237800, false));
            }
            else
            {
                // A missing json becomes an empty string rather than null, so the StartsWith call
                // in PrizeResult and the comparison in RemoveJsonFromPrizes get a string.
                __hx_this.json = "";
            }

        }

        public string type;

        /// <summary>
        /// Either a single value or, when it starts with %, a comma-separated list from which
        /// PrizeResult picks one entry at random.
        /// </summary>
        public string json;

        public override object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				case 1181237800:
				{
					this.json = ((string) (Runtime.toString(value)) );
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
				case 1181237800:
				{
					return this.json;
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

		public override void __hx_getFields(Array baseArr)
		{
			baseArr.push("json");
			baseArr.push("type");
			base.__hx_getFields(baseArr);
		}

	}
}
