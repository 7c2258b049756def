/*
 * Builds gacha tables from a JSON definition and runs draws on them locally. SetDefinition must
 * come first: it parses the text, builds a Category for each key under categories and a list of
 * Chest objects for each key under gachas. Launch picks a weighted random chest for a gacha and
 * rolls each prize slot into numbered columns of PrizeResult values. It can then adjust the forced
 * columns so their values add up to the chest's force_total, and it returns all results as JSON
 * text. RemoveJsonFromCategoriesPrizes strips one json entry from every category so later draws
 * can't produce it.
 */
using haxe.lang;
using haxe.root;
using haxe.ds;

namespace zaltanix.gacha
{
	public class GachaController : haxe.lang.HxObject
	{
		public GachaController(haxe.lang.EmptyObject empty)
		{
		}

		public GachaController()
		{
			zaltanix.gacha.GachaController.__hx_ctor_zaltanix_gacha_GachaController(this);
		}

		public static void __hx_ctor_zaltanix_gacha_GachaController(zaltanix.gacha.GachaController __hx_this)
		{
			// Both maps start empty; SetDefinition adds entries without clearing them, so a second
			// call replaces keys with the same name and keeps the others.
			__hx_this.gachas = new haxe.ds.StringMap();
			__hx_this.categories = new haxe.ds.StringMap();
		}

		public object definition;

		public StringMap categories;

		public StringMap gachas;

		public virtual void SetDefinition(string json)
		{
			haxe.format.JsonParser parser = new haxe.format.JsonParser(json);
			object rawData = parser.parseRec();
			this.definition = rawData;
			{
				int _g = 0;
				// Each key under categories becomes a category name, and its value must be an
				// array of prize definitions.
				Array _g1 = haxe.root.Reflect.fields(Runtime.getField(this.definition, "categories", 16751324, true));
				while ((_g < _g1.length))
				{
					string category = Runtime.toString(_g1.__get(_g)); _g++;
					Array prizeArray = ((Array) (Reflect.field(Runtime.getField(this.definition, "categories", 16751324, true), category)) );
					this.categories.set(category, new zaltanix.gacha.Category(prizeArray));
				}
			}

			{
				int _g2 = 0;
				Array _g3 = haxe.root.Reflect.fields(Runtime.getField(this.definition, "gachas", 1247792625, true));
				while ((_g2 < _g3.length))
				{
					string gacha = Runtime.toString(_g3.__get(_g2)); _g2++;
					// Each gacha name gets a new array, filled in order with one Chest per
					// definition entry.
					this.gachas.set(gacha, new Array());
					Array chests = ((Array) (Reflect.field(Runtime.getField(this.definition, "gachas", 1247792625, true), gacha)) );
					{
						int _g11 = 0;
						while ((_g11 < chests.length))
						{
							object chest = chests.__get(_g11); _g11++;
							((Array) (this.gachas.get(gacha)) ).insert(((Array) (this.gachas.get(gacha)) ).length, new zaltanix.gacha.Chest(chest));
						}
					}

				}
			}

		}

		/// <summary>
		/// Cumulative-weight pick: with weights [2,5,3] the total is 10, a roll of 0 to 1 gives the
		/// first chest, 2 to 6 the second and 7 to 9 the third.
		/// </summary>
		public virtual zaltanix.gacha.Chest GetRandomChest(string gachaName)
		{
			int weight = 0;
			{
				int _g = 0;
				Array _g1 = ((Array) (this.gachas.get(gachaName)) );
				while ((_g < _g1.length))
				{
					zaltanix.gacha.Chest chest = ((zaltanix.gacha.Chest) (_g1.__get(_g)) ); _g++;
					weight += chest.weight;
				}
			}

			// If all weights are 0, the roll is 0, no running sum exceeds it, and the method
			// returns null.
			int rnd = Std.random(weight);
			int chestWeight = 0;
			{
				int _g2 = 0;
				Array _g11 = ((Array) (this.gachas.get(gachaName)) );
				while ((_g2 < _g11.length))
				{
					zaltanix.gacha.Chest chest1 = ((zaltanix.gacha.Chest) (_g11.__get(_g2)) ); _g2++;
					chestWeight += chest1.weight;
					if ((chestWeight > rnd))
					{
						return chest1;
					}

				}
			}

			return null;
		}

		public virtual string Launch(string gachaName)
		{
			Array results = new Array();
			IntMap columns = new haxe.ds.IntMap();
			// An unknown gacha name returns null instead of a JSON string.
			if (this.gachas.exists(gachaName))
			{
				zaltanix.gacha.Chest chest = this.GetRandomChest(gachaName);
				zaltanix.gacha.PrizeResult prize = new zaltanix.gacha.PrizeResult(null, null);
				int total = 0;
				int currentColumn = 0;
				total = 0;
				// Columns are numbered from 1, one per prize slot in the chest's prize order;
				// force_qty_columns refers to these numbers.
				currentColumn = 1;
				{
					int _g = 0;
					Array chestPrizes = chest.prizes;
					while ((_g < chestPrizes.length))
					{
						zaltanix.gacha.PrizeChest chestPrize = ((zaltanix.gacha.PrizeChest) (chestPrizes.__get(_g)) ); _g++;
						bool found = false;
						int tries = 0;
						// Each slot gets a column even when it yields no prize, so a forced column
						// number within the slot count always finds an array.
						columns.set(currentColumn, new Array());
						// Each pass rolls against probability: 0.25 passes when the roll is below
						// 2500 of 10000, while a probability of 1 always passes, so the slot
						// yields prizes until qty runs out.
						while (((chestPrize.qty > 0) && (Std.random(10000) < (chestPrize.probability * 10000))))
						{
							found = false;
							// Up to 15 draws look for a prize whose type and json pair is not
							// already in results.
							tries = 15;
							while (((!(found)) && (tries > 0)))
							{
								prize = new zaltanix.gacha.PrizeResult(chestPrize, ((zaltanix.gacha.Category) (this.categories.get(chestPrize.category)) ));
								found = true;
								{
									int _g2 = 0;
									while ((_g2 < results.length))
									{
										zaltanix.gacha.PrizeResult r = ((zaltanix.gacha.PrizeResult) (results.__get(_g2)) ); _g2++;
										if ((string.Equals(r.type, prize.type) && string.Equals(r.json, prize.json)))
										{
											found = false;
										}

									}
								}

								// Only a prize that matches no earlier result is placed in the
								// column, and it goes at the front.
								if (found)
								{
									((Array) (columns.get(currentColumn)) ).insert(0, prize);
								}

								tries--;
							}

							// The last draw is added to results whether or not it matched an
							// earlier one; only a non-matching draw was also placed in the column.
							total += prize.value;
							results.insert(results.length, prize);
							// This lowers qty on the PrizeChest stored in gachas, so the lower
							// count carries over to later Launch calls until SetDefinition
							// rebuilds the chests.
							chestPrize.qty--;
						}

						currentColumn++;

					}
				}

				// Only the listed columns take part; results in other columns keep their rolled
				// values.
				if ((chest.force_total > 0))
				{
					total = 0;
					{
						int _g3 = 0;
						Array force_columns = chest.force_qty_columns;
						while ((_g3 < force_columns.length))
						{
							int fc = Runtime.toInt(force_columns.__get(_g3)); _g3++;
							{
								int _g11 = 0;
								Array tc = ((Array) (columns.get(fc)) );
								while ((_g11 < tc.length))
								{
									zaltanix.gacha.PrizeResult result = ((zaltanix.gacha.PrizeResult) (tc.__get(_g11)) ); _g11++;
									total += result.value;
								}
							}

						}
					}

					if ((total != chest.force_total))
					{
						// diffValue is the amount the forced columns still need: a positive value
						// raises the results and a negative one lowers them.
						int diffValue = (chest.force_total - total);
						{
							int _g4 = 0;
							Array force_columns1 = chest.force_qty_columns;
							while ((_g4 < force_columns1.length))
							{
								int fc1 = Runtime.toInt(force_columns1.__get(_g4)); _g4++;
								{
									int _g12 = 0;
									Array tc1 = ((Array) (columns.get(fc1)) );
									while ((_g12 < tc1.length))
									{
										zaltanix.gacha.PrizeResult result1 = ((zaltanix.gacha.PrizeResult) (tc1.__get(_g12)) ); _g12++;
										int val = 0;
										int diff = 0;
										val = result1.value;
										if ((diffValue < 0))
										{
											// Lowering: value 8, min 5 and diffValue -4 give val 5
											// after the clamp, diff 3, and diffValue -1 left for
											// the next result.
											val += diffValue;
											if ((val < result1.min))
											{
												val = result1.min;
											}

											diff = (result1.value - val);
											diffValue += diff;
										}
										else
										{
											// Raising: value 8, max 10 and diffValue 4 give val 10
											// after the clamp, diff 2, and diffValue 2 left for
											// the next result.
											val += diffValue;
											if ((val > result1.max))
											{
												val = result1.max;
											}

											diff = (val - result1.value);
											diffValue -= diff;
										}

										// result1 is the same object held in results, so the
										// printed output shows the adjusted value.
										result1.value = val;
										if ((diffValue == 0))
										{
											break;
										}

									}
								}

								// The loops stop as soon as the gap is closed; if every result
								// reaches its bound first, the rest of the gap remains and the
								// total stays off target.
								if ((diffValue == 0))
								{
									break;
								}

							}
						}

					}

				}

				// Only the results array is printed; the columns map exists just for the forced
				// adjustment.
				return haxe.format.JsonPrinter.print(results, null, null);
			}

			return null;
		}

		public virtual void RemoveJsonFromCategoriesPrizes(string json)
		{
			// Visits every category and has each one rebuild its own prize list.
			object iterator = new haxe.ds._StringMap.StringMapValueIterator(this.categories);
			while (Runtime.toBool(Runtime.callField(iterator, "hasNext", 407283053, ((Array) (null) ))))
			{
				zaltanix.gacha.Category category = ((zaltanix.gacha.Category) (Runtime.callField(iterator, "next", 1224901875, ((Array) (null) ))) );
				category.RemoveJsonFromPrizes(json);
			}
		}

		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			switch (hash)
			{
				case 1812845971:
				{
					// On the numeric path, definition receives the double as a boxed object.
					this.definition = ((object) (value) );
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
				case 1247792625:
				{
					this.gachas = ((haxe.ds.StringMap) (value) );
					return value;
				}


				case 16751324:
				{
					this.categories = ((haxe.ds.StringMap) (value) );
					return value;
				}


				case 1812845971:
				{
					this.definition = value;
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
				case 590985715:
				{
					return new haxe.lang.Closure(this, "RemoveJsonFromCategoriesPrizes", 590985715);
				}


				case 178746963:
				{
					return new haxe.lang.Closure(this, "Launch", 178746963);
				}


				case 1648341224:
				{
					return new haxe.lang.Closure(this, "GetRandomChest", 1648341224);
				}


				case 1433822133:
				{
					return new haxe.lang.Closure(this, "SetDefinition", 1433822133);
				}


				case 1247792625:
				{
					return this.gachas;
				}


				case 16751324:
				{
					return this.categories;
				}


				case 1812845971:
				{
					return this.definition;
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
				case 1812845971:
				{
					return Runtime.toDouble(this.definition);
				}


				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}

			}

		}

		public override object __hx_invokeField(string field, int hash, Array dynargs)
		{
			switch (hash)
			{
				case 590985715:
				{
					this.RemoveJsonFromCategoriesPrizes(Runtime.toString(dynargs.__get(0)));
					break;
				}


				case 178746963:
				{
					return this.Launch(Runtime.toString(dynargs.__get(0)));
				}


				case 1648341224:
				{
					return this.GetRandomChest(Runtime.toString(dynargs.__get(0)));
				}


				case 1433822133:
				{
					this.SetDefinition(Runtime.toString(dynargs.__get(0)));
					break;
				}


				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}

			}

			// SetDefinition and RemoveJsonFromCategoriesPrizes return nothing, so their cases
			// break to here and the call returns null.
			return null;
		}

		public override void __hx_getFields(Array baseArr)
		{
			baseArr.push("gachas");
			baseArr.push("categories");
			baseArr.push("definition");
			base.__hx_getFields(baseArr);
		}

	}
}
