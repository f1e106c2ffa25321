using System;
using System.Globalization;
using System.Linq;

namespace CymeVik.Common.Core.DataTypes
{
	/// <summary>
	/// Represents a entity's identity value and its key
	/// </summary>
	[Serializable]
	public struct Identity : IEquatable<Identity>
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public int Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance has a value.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has value; otherwise, <c>false</c>.
		/// </value>
		public bool HasValue
		{
			get { return _hasValue; }
		}

		/// <summary>
		/// Performs an implicit conversion from <see cref="CymeVik.Common.Core.DataTypes.Identity"/> to <see cref="System.Int32"/>.
		/// </summary>
		/// <param name="fromValue">From value.</param>
		/// <returns>The result of the conversion.</returns>
		public static implicit operator int(Identity fromValue)
		{
			if(!fromValue.HasValue) {
				throw new Exception("Cannot convert a null Identity to an int");
			}
			return fromValue.Value;
		}

		/// <summary>
		/// Performs an implicit conversion from <see cref="CymeVik.Common.Core.DataTypes.Identity"/> to a nullable <see cref="System.Int32"/>.
		/// </summary>
		/// <param name="fromValue">From value.</param>
		/// <returns>The result of the conversion.</returns>
		public static implicit operator int?(Identity fromValue)
		{
			if(!fromValue.HasValue) {
				return null;
			}
			return fromValue.Value;
		}

		/// <summary>
		/// Performs an explicit conversion from <see cref="System.String"/> to <see cref="CymeVik.Common.Core.DataTypes.Identity"/>.
		/// </summary>
		/// <param name="fromValue">From value.</param>
		/// <returns>The result of the conversion.</returns>
		public static explicit operator Identity(string fromValue)
		{
			if(fromValue != null) {
				return new Identity(int.Parse(fromValue));
			}
			return new Identity();
		}

		/// <summary>
		/// Performs an explicit conversion from <see cref="System.Int32"/> to <see cref="CymeVik.Common.Core.DataTypes.Identity"/>.
		/// </summary>
		/// <param name="fromValue">From value.</param>
		/// <returns>The result of the conversion.</returns>
		public static explicit operator Identity(int fromValue)
		{
			return new Identity(fromValue);
		}

		/// <summary>
		/// Performs an explicit conversion from a nullable <see cref="System.Int32"/> to <see cref="CymeVik.Common.Core.DataTypes.Identity"/>.
		/// </summary>
		/// <param name="fromValue">From value.</param>
		/// <returns>The result of the conversion.</returns>
		public static explicit operator Identity(int? fromValue)
		{
			if(fromValue == null) {
				return new Identity();
			}
			return new Identity(fromValue.Value);
		}

		/// <summary>
		/// Implements the operator +.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static Identity operator +(Identity a, int b)
		{
			if(!a._hasValue) {
				throw new Exception("Cannot add to an Identity that is null");
			}
			return new Identity(a._value + b);
		}

		/// <summary>
		/// Implements the operator +.
		/// </summary>
		/// <param name="a">The a.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static Identity operator +(int a, Identity b)
		{
			if(!b._hasValue) {
				throw new Exception("Cannot add to an Identity that is null");
			}
			return new Identity(a + b._value);
		}

		/// <summary>
		/// Implements the operator ++.
		/// </summary>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static Identity operator ++(Identity b)
		{
			return new Identity(b._value + 1);
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator ==(Identity a, Identity b)
		{
			if(!a.HasValue && !b.HasValue) {
				return true;
			}
			if((!a.HasValue && b.HasValue) || (a.HasValue && !b.HasValue)) {
				return false;
			}
			return a._value == b._value;
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator ==(int a, Identity b)
		{
			if(!b.HasValue) {
				return false;
			}
			return a == b._value;
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator ==(Identity a, int b)
		{
			if(!a.HasValue) {
				return false;
			}
			return a._value == b;
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator ==(int? a, Identity b)
		{
			if(!a.HasValue && !b.HasValue) {
				return true;
			}
			if((!a.HasValue && b.HasValue) || (a.HasValue && !b.HasValue)) {
				return false;
			}
			return a.Value == b._value;
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator ==(Identity a, int? b)
		{
			if(!a.HasValue && !b.HasValue) {
				return true;
			}
			if((!a.HasValue && b.HasValue) || (a.HasValue && !b.HasValue)) {
				return false;
			}
			return a.Value == b.Value;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator !=(Identity a, Identity b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator !=(Identity a, int b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator !=(int a, Identity b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator !=(int? a, Identity b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the conversion.</returns>
		public static bool operator !=(Identity a, int? b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Identity"/> struct.
		/// </summary>
		/// <param name="value">The value.</param>
		public Identity(int value)
		{
			_value = value;
			_hasValue = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Identity"/> struct.
		/// </summary>
		/// <param name="value">The value.</param>
		public Identity(int? value)
		{
			if(value == null) {
				_value = 0;
				_hasValue = false;
			}
			else {
				_value = value.Value;
				_hasValue = true;
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			if(!(obj is Identity)) {
				return false;
			}
			var id = (Identity)obj;
			return this == id;
		}

		/// <summary>
		/// Determines whether the specified <see cref="CymeVik.Common.Core.DataTypes.Identity"/> is equal to the current <see cref="CymeVik.Common.Core.DataTypes.Identity"/>.
		/// </summary>
		/// <param name="other">The <see cref="CymeVik.Common.Core.DataTypes.Identity"/> to compare with the current <see cref="CymeVik.Common.Core.DataTypes.Identity"/>.</param>
		/// <returns>
		/// true if the specified <see cref="CymeVik.Common.Core.DataTypes.Identity"/> is equal to the current
		/// <see cref="CymeVik.Common.Core.DataTypes.Identity"/>; otherwise, false.
		/// </returns>
		public bool Equals(Identity other)
		{
			return this == other;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			if(!_hasValue) {
				return -998;
			}
			else {
				return _value;
			}
		}

		/// <summary>
		/// Returns a string that represents the identity
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the identity.
		/// </returns>
		public override string ToString()
		{
			return !_hasValue ? "null" : _value.ToString(CultureInfo.InvariantCulture);
		}

		private readonly int _value;
		private readonly bool _hasValue;
	}
}
