/*
 * Holds the attributes of one user-defined SQL data type and compares two of them. Equals and
 * GetHashCode base identity on the name alone. GetDifference checks every attribute and returns a
 * message for the first one that differs.
 */
using System.Data.SqlTypes;
using System;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Db.MetaData
{
	public class Domain
	{
		private readonly string _name;
		private readonly string _dataType;
		private readonly SqlInt32 _maxCharLength;
		private readonly SqlInt32 _numericPrecision;
		private readonly SqlInt32 _numericScale;
		private readonly string _defaultValue;

		public Domain(string name, string dataType, SqlInt32 maxCharLength, SqlInt32 numericPrecision, SqlInt32 numericScale,
			string defaultValue)
		{
			_name = name;
			_dataType = dataType;
			_maxCharLength = maxCharLength;
			_numericPrecision = numericPrecision;
			_numericScale = numericScale;
			_defaultValue = defaultValue;
		}

		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Checks name, data type, max char length, precision, scale, then default, and returns at
		/// the first mismatch. So each call reports at most one difference, and null means all six
		/// agree.
		/// </summary>
		public string GetDifference(Domain otherDomain)
		{
			if (_name != otherDomain._name)
			{
				return String.Format( "\n\t- Domain names do not match: {0} and {1}", _name, otherDomain._name );
			}

			if (_dataType != otherDomain._dataType)
			{
				return  String.Format( "\n\t- Domain data types ({0} vs. {1}) for domains {2} and {3} do not match",_dataType, otherDomain._dataType, _name, otherDomain._name );
			}

			if (!CompareUtils.IsEqual(_maxCharLength, otherDomain._maxCharLength) )
			{
				return String.Format("\n\t- Domain max char length ({0} vs. {1}) for domains {2} and {3} do not match",_maxCharLength, otherDomain._maxCharLength, _name, otherDomain._name );
			}

			if (!CompareUtils.IsEqual(_numericPrecision, otherDomain._numericPrecision) )
			{
				return String.Format("\n\t- Domain numeric precision ({0} vs. {1}) for domains {2} and {3} do not match", _numericPrecision, otherDomain._numericPrecision, _name, otherDomain._name );
			}

			if (!CompareUtils.IsEqual(_numericScale, otherDomain._numericScale) )
			{
				return String.Format("\n\t- Domain numeric scale ({0} vs. {1}) for domains {2} and {3} do not match", _numericScale, otherDomain._numericScale, _name, otherDomain._name );
			}

			if (_defaultValue != otherDomain._defaultValue)
			{
				return  String.Format( "\n\t- Domain data types ({0} vs. {1}) for domains {2} and {3} do not match",_defaultValue, otherDomain._defaultValue, _name, otherDomain._name );
			}

			return null;
		}

		/// <summary>
		/// Two domains are equal when their names match, whatever their other attributes are.
		/// GetHashCode hashes the same name, so the two stay consistent.
		/// </summary>
		public override bool Equals(object otherObject)
		{
			Domain otherDomain = (Domain) otherObject;

			if (_name == otherDomain._name)
			{
				return true;
			}

			return false;
		}

		public override int GetHashCode()
		{
			return _name.GetHashCode();
		}
	}
}
