using System.Reflection;

namespace CymeVik.Common.Core.Enums
{
	// implements the base type safe enum
	public abstract class TypeSafeEnumBase<T> : TypeSafeEnumBase
		where T : TypeSafeEnumBase
	{
		/// <summary>
		/// Returns null when no value of T has this id. The cast of a null result stays null rather
		/// than throwing.
		/// </summary>
		public static explicit operator TypeSafeEnumBase<T>(int id)
		{
			// we could run a Reflection.GetFields() here but its faster to simply pull back the
			// matching value based on the class it loads as

			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
			return (TypeSafeEnumBase<T>) TypeSafeEnumFactory.Find(typeof(T), id);
		}

		protected TypeSafeEnumBase(int id, string name)
			: base(id, name)
		{
		}
	}
}
