/*
 * Registers Java package type mappings with the type manager, but both arrays are empty. Lookup
 * returns null when no mapping matches.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
				new string[]{
				},
				new Converter<string, Type>[]{
				}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var t = TypeManager.LookupTypeMapping (mappings, javaType);
			if (t != null)
				return Type.GetType (t);
			return null;
		}
	}
}
