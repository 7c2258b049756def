/*
 * Plain data record of string and integer fields read from JSON, with no behavior.
 */
using System;
using zaltanix.json;

namespace zaltanix.corebase
{
	public class InGameStaticModel
	{
		public String id;
		public String code;
		public String resource;
		public Int32 amount;
		public String result_resource;
		public Int32 amount_result;
		public String gacha;
		public String event_name;
	}
}
