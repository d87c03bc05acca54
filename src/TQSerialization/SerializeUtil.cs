/*
 * Declares marker attributes and reflection helpers that report whether a field or a type carries
 * a given attribute type.
 */
using UnityEngine;
using System.Reflection;
using System;

namespace TQSerialization
{
	public static class SerializeFlags
	{
		public static bool isFlag (Attribute attribute)
		{
			return attribute is All;
		}

		public static bool IsFieldAttribute (FieldInfo fieldInfo, Type attribute)
		{
			bool flag = false;

			foreach (Attribute attr in fieldInfo.GetCustomAttributes(false))
			{
				// Matching uses exact type equality, so a subclass of the requested attribute does
				// not count, and passing false skips inherited attributes.
				if (attr.GetType () == attribute)
				{
                    flag = true;
					break;
				}
			}

			return flag;
		}

		public static bool IsTypeAttribute (Type type, Type attribute)
		{
			bool flag = false;

			foreach (Attribute attr in type.GetCustomAttributes(false))
			{
				if (attr.GetType () == attribute)
				{
					flag = true;
					break;
				}
			}

			return flag;
		}

		public class All : Attribute {}
	}

	public class DontLoadAutomatically : Attribute {}

}
