using System;
using System.Globalization;

namespace CymeVik.Common.Core.DataTypes
{
	/// <summary>
	/// An Identity type to be used in place of int for any title ids to be used. Nullable int like behavior in a datatype
	/// </summary>
	[Serializable]
	public struct Identity : IEquatable<Identity>
	{
		/// <summary>
		/// A default(Identity) has _hasValue false, so an uninitialised field reads as null.
		/// </summary>
		private readonly int _value;
		private readonly bool _hasValue;

		/// <summary>
		/// Get the internal value that was saved
		/// </summary>
		public int Value
		{
			// Returns 0 for a null Identity; check HasValue before trusting this.
			get { return _value; }
		}

		/// <summary>
		/// The only way to know you're interacting with a null value is through the has value flag
		/// </summary>
		public bool HasValue
		{
			get { return _hasValue; }
		}

		#region Implicit and Explicit Operators

		/// <summary>
		/// Operator to get an implicit integer statement from an identity value
		/// </summary>
		/// <param name="fromValue">The value to convert back to an int representation</param>
		/// <returns>Return an int value if one can be extracted from the value given to function</returns>
		public static implicit operator int(Identity fromValue)
		{
			if (!fromValue.HasValue)
			{
				// Converting a null Identity implicitly to int throws, as Nullable<int>.Value
				// does.
				throw new Exception("Cannot convert a null Identity to an int");
			}
			return fromValue.Value;
		}

		/// <summary>
		/// Operator to get an implicit nullable-integer statement from an identity value
		/// </summary>
		/// <param name="fromValue">The value to convert back to an int? representation</param>
		/// <returns>Return an int value if one can be extracted from the value given to function</returns>
		public static implicit operator int?(Identity fromValue)
		{
			return fromValue.HasValue ? fromValue.Value : new int?();
		}

		/// <summary>
		/// Explicitly cast a string value into an identity
		/// </summary>
		/// <param name="fromValue">The string which should be representative of the integer being replicated as an identity</param>
		/// <returns>An explicit identity value is returned if a sstring was given to us, otherwise a null identity object is returned</returns>
		public static explicit operator Identity(string fromValue)
		{
			// A non-numeric string makes int.Parse throw; only null produces a null Identity.
			return fromValue == null ? new Identity() : new Identity(int.Parse(fromValue));
		}

		/// <summary>
		/// Explicitly cast an int value into an identity
		/// </summary>
		/// <param name="fromValue">The integer to cast into an Identity instance</param>
		/// <returns>An explicit identity value based on the value that was submitted, will not be null</returns>
		public static explicit operator Identity(int fromValue)
		{
			return new Identity(fromValue);
		}

		/// <summary>
		/// Explicitly cast an int? value into an identity
		/// </summary>
		/// <param name="fromValue">The nullable integer to cast into an Identity instance</param>
		/// <returns>An explicit identity value if a value was given, otherwise a null identity</returns>
		public static explicit operator Identity(int? fromValue)
		{
			return fromValue.HasValue ? new Identity(fromValue.Value) : new Identity();
		}

		/// <summary>
		/// Providing the ability to add an integer to an Identity value
		/// </summary>
		/// <param name="a">The Identity instance to add to</param>
		/// <param name="b">The integer value to add to the identity value</param>
		/// <returns>The integer result of of the two values added together. Will throw an exception if the initial identity value was null</returns>
		public static Identity operator +(Identity a, int b)
		{
			if (!a._hasValue)
			{
				throw new Exception("Cannot add to an Identity that is null");
			}

			// The addition is unchecked by default, so int.MaxValue + 1 wraps around to
			// int.MinValue.
			return new Identity(a._value + b);
		}

		/// <summary>
		/// Providing the ability to add an integer to an Identity value
		/// </summary>
		/// <param name="a">The adjusting value to add to</param>
		/// <param name="b">The Identity instance to add to the addition value</param>
		/// <returns>The integer result of of the two values added together. Will throw an exception if the initial identity value was null</returns>
		public static Identity operator +(int a, Identity b)
		{
			if (!b._hasValue)
			{
				throw new Exception("Cannot add to an Identity that is null");
			}

			return new Identity(a + b._value);
		}

		/// <summary>
		/// Apply a single value increment to an identity value
		/// </summary>
		/// <param name="b">The identity value to increment</param>
		/// <returns>A new identity value incremented by one</returns>
		public static Identity operator ++(Identity b)
		{
			// Unlike +, this has no null check, so incrementing a null Identity gives a valued 1
			// (0 + 1).
			return new Identity(b._value + 1);
		}

		#endregion

		#region Equals & Null Behavior

		/// <summary>
		/// Nullable Identity equality check. Specifications for the behavior
		///  - Identity is not supposed to be null, we send a null value into the database layer and we're done with the semantic
		///  - Identity can never be null itself outside of the stripping out of JSON to RPC interface since it's a value type. 
		///  
		/// A null identity is only used to serve the purpose of 
		///		int? intId = null;
		///		int? otherId = intId;
		///		otherId == null; // true
		/// </summary>
		/// <param name="a">The left value to equality check on</param>
		/// <param name="b">The Identity value to equality check on. This value is the right hand side of the equality comparison</param>
		/// <returns>True/False on whether these two represent the same integer identity value, which is the case when both are null or have the same value</returns>
		public static bool operator ==(Identity a, Identity b)
		{
			// Two null Identities compare equal, as two null int? values do.
			if (!a.HasValue && !b.HasValue)
			{
				return true;
			}
			
			if ((!a.HasValue && b.HasValue) || (a.HasValue && !b.HasValue))
			{
				return false;
			}

			return a._value == b._value;
		}

		public static bool operator ==(int a, Identity b)
		{
			// A plain int never equals a null Identity.
			return b.HasValue && a == b._value;
		}

		public static bool operator ==(Identity a, int b)
		{
			return a.HasValue && a._value == b;
		}
		
		public static bool operator ==(int? a, Identity b)
		{
			if (!a.HasValue && !b.HasValue)
			{
				return true;
			}
			
			if ((!a.HasValue && b.HasValue) || (a.HasValue && !b.HasValue))
			{
				return false;
			}
			return a.Value == b._value;
		}
		
		public static bool operator ==(Identity a, int? b)
		{
			if (!a.HasValue && !b.HasValue)
			{
				return true;
			}
			
			if ((!a.HasValue && b.HasValue) || (a.HasValue && !b.HasValue))
			{
				return false;
			}

			return a.Value == b.Value;
		}

		public static bool operator !=(Identity a, Identity b)
		{
			return !(a == b);
		}

		public static bool operator !=(Identity a, int b)
		{
			return !(a == b);
		}

		public static bool operator !=(int a, Identity b)
		{
			return !(a == b);
		}

		public static bool operator !=(int? a, Identity b)
		{
			return !(a == b);
		}

		public static bool operator !=(Identity a, int? b)
		{
			return !(a == b);
		}

		#endregion

		public Identity(int value)
		{
			_value = value;
			_hasValue = true;
		}

		public Identity(int? value)
		{
			if (!value.HasValue)
			{
				_value = 0;
				_hasValue = false;
			}
			else
			{
				_value = value.Value;
				_hasValue = true;
			}
		}

		public override bool Equals(object obj)
		{
			// Null or any non-Identity object is never equal.
			if (!(obj is Identity))
			{
				return false;
			}
			var other = (Identity)obj;
			return this == other;
		}

		public bool Equals(Identity other)
		{
			return this == other;
		}

		public override int GetHashCode()
		{
			// Every null Identity hashes to -998, which collides with Identity(-998); Equals still
			// tells them apart.
			return _hasValue ? _value : -998;
		}

		public override string ToString()
		{
			// The invariant culture keeps the text stable across locales, and a null Identity
			// prints "null".
			return this._hasValue ? _value.ToString(CultureInfo.InvariantCulture) : "null";
		}
	}
}
