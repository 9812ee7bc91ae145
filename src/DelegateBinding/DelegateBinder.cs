/*
 * Fills each public field of a type resolved from the given number with a delegate of that same
 * type. The method bound to each field is resolved from the field's own metadata token plus a
 * fixed offset.
 */
using System;
using System.Reflection;

namespace DelegateBinding
{
	internal class DelegateBinder
	{
		internal static void BindDelegates(int typeToken)
		{
			Type type = DelegateBinder.module.ResolveType(33554432 + typeToken);
			FieldInfo[] fields = type.GetFields();
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo field = fields[i];
				MethodInfo method = (MethodInfo)DelegateBinder.module.ResolveMethod(field.MetadataToken + 100663296);
				// The resolved type is both the holder of the fields and the delegate type, and
				// SetValue with a null target needs the fields to be static.
				field.SetValue(null, Delegate.CreateDelegate(type, method));
			}
		}

		static DelegateBinder()
		{
			DelegateBinder.module = typeof(DelegateBinder).Assembly.ManifestModule;
		}

		internal static Module module;

		internal delegate void ObjectCallback(object value);
	}
}
