/*
 * Keeps a per-type registry of enum values: each TypeSafeEnumBase constructor registers itself
 * through AddType under its runtime type, and the explicit int conversion in TypeSafeEnumBase<T>
 * forces T's static constructor to run and then reads the value back through Find. A reader-writer
 * lock guards the shared map.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace CymeVik.Common.Core.Enums
{
	internal static class TypeSafeEnumFactory
	{
		private static readonly ReaderWriterLockSlim ProjectsLock = new ReaderWriterLockSlim();

		private static readonly
			IDictionary<Type, IDictionary<int, TypeSafeEnumBase>> Types =
				new Dictionary<Type, IDictionary<int, TypeSafeEnumBase>>();

		public static void AddType(TypeSafeEnumBase enumValue)
		{
			var containingType = enumValue.GetType();

			// add the value to its types common collection
			ProjectsLock.EnterWriteLock();
			try
			{
				IDictionary<int, TypeSafeEnumBase> values;
				if (!Types.TryGetValue(containingType, out values))
				{
					values = new Dictionary<int, TypeSafeEnumBase>();
					Types[containingType] = values;
				}

				// Dictionary.Add throws when a type registers the same id twice, so ids must be
				// unique within each type.
				values.Add(enumValue.Id, enumValue);
			}
			finally
			{
				ProjectsLock.ExitWriteLock();
			}
		}

		public static TypeSafeEnumBase Find(Type type, int id)
		{
			ProjectsLock.EnterReadLock();
			try
			{
				IDictionary<int, TypeSafeEnumBase> values;
				if (Types.TryGetValue(type, out values))
				{
					TypeSafeEnumBase value;
					if (values.TryGetValue(id, out value))
					{
						return value;
					}
				}

				return null;
			}
			finally
			{
				ProjectsLock.ExitReadLock();
			}
		}
	}
}
