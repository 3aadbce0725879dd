// Stand-in for Boo's runtime (Boo.Lang), which the scripts use since they were converted from UnityScript.
using System;

namespace Boo.Lang.Runtime {

	public static class RuntimeServices {
		public static object Coerce (object value, Type toType) {
			return toType.IsInstanceOfType (value) ? value : Convert.ChangeType (value, toType);
		}

		public static bool ToBool (object value) {
			return value is bool ? (bool)value : value != null;
		}

		public static bool UnboxBoolean (object value) {
			return (bool)value;
		}
	}
}
