using System;

namespace CymeVik.Common.Core.Enums
{
	/*
	 * The base class for Type safe data tables such as ProjectType, SiteStatus - each enum type maintains
	 * a set of static read only constants for each enum value.
	 */
	public abstract class TypeSafeEnumBase : IEquatable<TypeSafeEnumBase>
	{
		/// <summary>
		/// Casting null throws NullReferenceException, since the field is read directly.
		/// </summary>
		public static explicit operator int(TypeSafeEnumBase enumValue)
		{
			return enumValue._id;
		}

		/// <summary>
		/// Equality is by Id only, so values of two different derived types that share an Id
		/// compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as TypeSafeEnumBase);
		}

		public override int GetHashCode()
		{
			// Hash is the Id, consistent with Equals comparing only Id.
			return _id;
		}

		public override string ToString()
		{
			return _name;
		}

		private readonly int _id;
		private readonly string _name;

		/// <summary>
		/// The id of the enum in the database
		/// </summary>
		public int Id => _id;

		/// <summary>
		/// The  name of the value.
		/// </summary>
		public string Name => _name;

		/// <summary>
		/// Compare two TypeSafeEnumBased values
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(TypeSafeEnumBase other)
		{
			return other != null && Id == other.Id;
		}

		/// <summary>
		/// Constructor used by the derived class to define its constants.
		/// </summary>
		/// <param name="id">The id of the enum value matched up against the corresponding database vlaue.</param>
		/// <param name="name">A printable name to use for the enum value.</param>
		protected TypeSafeEnumBase(int id, string name)
		{
			// Fields are assigned before registering, so the factory sees a complete Id when it
			// keys the value.
			_id = id;
			_name = name;

			// subsribe the new object to the factory
			TypeSafeEnumFactory.AddType(this);
		}
	}
}
