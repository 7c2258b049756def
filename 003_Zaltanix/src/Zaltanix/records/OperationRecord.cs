/*
 * Record of four fields that the haxe runtime reaches dynamically. Each override switches on the
 * field's hash, reads or writes the matching field, and passes unknown hashes to the HxObject
 * base. The _f variants carry doubles and cover only the numeric fields time and errorCode. The
 * object variants also cover success and message, converting values through Runtime.toInt, toBool
 * and toString.
 */
using System;
using haxe.lang;
using haxe.root;

namespace zaltanix.records {
	/// <summary>
	/// The outcome of one operation: when it ran, whether it succeeded, and its error code and
	/// message. The generic record machinery reads and writes its fields by name hash.
	/// </summary>
	public class OperationRecord : global::haxe.lang.HxObject {
		/// <summary>
		/// Builds an instance without running the static constructor body, which the parameterless
		/// constructor does run.
		/// </summary>
		public OperationRecord ( global::haxe.lang.EmptyObject empty ) { }

		public OperationRecord ( ) {
			global::zaltanix.records.OperationRecord.__hx_ctor_zaltanix_records_OperationRecord(this);
		}

		public  int time;

		public  bool success;

		public  int errorCode;

		public  string message;

		public static void __hx_ctor_zaltanix_records_OperationRecord(global::zaltanix.records.OperationRecord __hx_this) {
		}

		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties) {
			switch (hash) {
				case 1747791125:
				{
					// The cast truncates toward zero, so 3.9 is stored as 3.
					this.errorCode = ((int) (value) );
					return value;
				}

				case 1291635725:
				{
					this.time = ((int) (value) );
					return value;
				}

				default:
				{
					return base.__hx_setField_f(field, hash, value, handleProperties);
				}
			}
		}

		/// <summary>
		/// Each case returns the value as passed in, not the converted value stored in the field.
		/// </summary>
		public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
			switch (hash) {
				case 437335495:
				{
					this.message = global::haxe.lang.Runtime.toString(value);
					return value;
				}

				case 1747791125:
				{
					this.errorCode = ((int) (global::haxe.lang.Runtime.toInt(value)) );
					return value;
				}

				case 944645571:
				{
					this.success = global::haxe.lang.Runtime.toBool(value);
					return value;
				}

				case 1291635725:
				{
					this.time = ((int) (global::haxe.lang.Runtime.toInt(value)) );
					return value;
				}

				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
			}
		}

		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 437335495:
				{
					return this.message;
				}

				case 1747791125:
				{
					return this.errorCode;
				}

				case 944645571:
				{
					return this.success;
				}

				case 1291635725:
				{
					return this.time;
				}

				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
			}
		}

		/// <summary>
		/// success and message have no case here and go to the base.
		/// </summary>
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
			switch (hash) {
				case 1747791125:
				{
					return ((double) (this.errorCode) );
				}

				case 1291635725:
				{
					return ((double) (this.time) );
				}

				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
			}
		}

		/// <summary>
		/// Adds this class's four names before the base appends its own.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array baseArr) {
			baseArr.push("message");
			baseArr.push("errorCode");
			baseArr.push("success");
			baseArr.push("time");
			{
				base.__hx_getFields(baseArr);
			}
		}
	}
}
