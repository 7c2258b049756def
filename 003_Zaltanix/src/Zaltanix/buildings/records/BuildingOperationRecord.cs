/*
 * Holds the data for one building operation: two building ids, two arrays named resources and
 * amounts, and an integer xp. It also lets the haxe runtime read and write those fields by name
 * hash. The parameterless constructor runs the static initializer, which gives the record empty
 * arrays; the EmptyObject constructor skips it. Each get and set override switches on the hashes
 * of this class's five fields and passes any other hash to OperationRecord, so the base's fields
 * stay reachable by the same calls.
 */
using System;
using zaltanix.records;
using haxe.lang;
using haxe.root;

namespace zaltanix.buildings.records {
	public class BuildingOperationRecord : zaltanix.records.OperationRecord {
		/// <summary>
		/// Skips the static initializer, so resources and amounts stay null until something assigns
		/// them.
		/// </summary>
		public BuildingOperationRecord ( global::haxe.lang.EmptyObject empty ) : base(global::haxe.lang.EmptyObject.EMPTY){ }

		public BuildingOperationRecord ( ) : base(((global::haxe.lang.EmptyObject) (global::haxe.lang.EmptyObject.EMPTY) )){
			global::zaltanix.buildings.records.BuildingOperationRecord.__hx_ctor_zaltanix_buildings_records_BuildingOperationRecord(this);
		}

		public  string buildingDataId;

		public  string buildingTemplateId;

		public  global::haxe.root.Array resources;

		public  global::haxe.root.Array amounts;

		public  int xp;

		/// <summary>
		/// Gives each record built through the parameterless constructor its own empty arrays, so
		/// callers can push into them without a null check.
		/// </summary>
		public static void __hx_ctor_zaltanix_buildings_records_BuildingOperationRecord(global::zaltanix.buildings.records.BuildingOperationRecord __hx_this) {
			{
				__hx_this.resources = new global::haxe.root.Array();
				__hx_this.amounts = new global::haxe.root.Array();
			}
		}

		/// <summary>
		/// The numeric set path only matches xp here. The cast truncates toward zero: setting 2.9
		/// stores 2, yet the method returns 2.9.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties) {
			{
				if (hash == 26872) {
					this.xp = ((int) (value) );
					return value;
				}
			}

			return base.__hx_setField_f(field, hash, value, handleProperties);
		}

		public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
			switch (hash) {
				case 26872:
				{
					// The boxed value is converted by Runtime.toInt, and the caller's original
					// object is returned rather than the stored int.
					this.xp = ((int) (global::haxe.lang.Runtime.toInt(value)) );
					return value;
				}

				
				case 229411739:
				{
					// A value that is not an Array throws InvalidCastException on this cast, while
					// null is stored as null.
					this.amounts = ((global::haxe.root.Array) (value) );
					return value;
				}

				
				case 967890917:
				{
					this.resources = ((global::haxe.root.Array) (value) );
					return value;
				}

				
				case 1693329993:
				{
					this.buildingTemplateId = global::haxe.lang.Runtime.toString(value);
					return value;
				}

				
				case 78682681:
				{
					this.buildingDataId = global::haxe.lang.Runtime.toString(value);
					return value;
				}

				
				default:
				{
					// Unmatched hashes go to OperationRecord, which handles its own fields or the
					// unknown name.
					return base.__hx_setField(field, hash, value, handleProperties);
				}
			}
		}

		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 26872:
				{
					return this.xp;
				}

				
				case 229411739:
				{
					return this.amounts;
				}

				
				case 967890917:
				{
					return this.resources;
				}

				
				case 1693329993:
				{
					return this.buildingTemplateId;
				}

				
				case 78682681:
				{
					return this.buildingDataId;
				}

				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
			}
		}

		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
			{
				if (hash == 26872) {
					// Widens xp to double for the numeric get path.
					return ((double) (this.xp) );
				}
			}

			return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
		}

		public override void __hx_getFields(global::haxe.root.Array baseArr) {
			{
				// This class's names are pushed before the base's, so callers see them first.
				baseArr.push("xp");
				baseArr.push("amounts");
				baseArr.push("resources");
				baseArr.push("buildingTemplateId");
				baseArr.push("buildingDataId");
				{
					base.__hx_getFields(baseArr);
				}
			}
		}

	}
}
