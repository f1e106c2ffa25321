using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using System.Web;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
	{
	/// <summary>
	/// A single recorded value, exposed to report templates. The stored text is HTML-encoded when
	/// the value is constructed.
	/// </summary>
	public sealed class VariableValue : IComparable, IEquatable<VariableValue>
		{
		readonly string _name;
		string _persistedValue;
		internal readonly Guid? DocumentId;
		public string AuthorizationToken { get; set; } // When requesting a document

		/// <summary>
		/// The form variableName associated with the field
		/// </summary>
		public string name { get { return _name ?? ""; } }

		/// <summary>
		/// The form variableName associated with the field
		/// </summary>
		public string Name { get { return _name ?? ""; } }

		/// <summary>
		/// The value of the input field
		/// </summary>
		public Object nanValue
			{
			get
				{
				// Numeric types return NaN rather than null when they have no value; all other
				// types return "".
				if (VariableType.HasNumericValue())
					{
					return NumericValue;
					}
				return _persistedValue ?? "";
				}
			}

		public string url
			{
			get
				{
				// Throws for any type that is not a document or signature. A document type without
				// a document returns "".
				if (!VariableType.IsDocumentOrSignature())
					{
					throw new Exception("Url property only supported for data types Document and Signature.");
					}

				if (!DocumentId.HasValue)
					{
					return "";
					}

				var authorization = string.IsNullOrEmpty(AuthorizationToken) ? "" : "?X-Authorization=" + AuthorizationToken;

				return ResourceContext.UrlProvider.GetDocumentUrl(DocumentId.Value) + authorization;
				}
			}

		/// <summary>
		///  The value of the input field, converting dates to date objects
		/// </summary>
		public Object value
			{
			get
				{
				// Returns null when there is no value, a DateTime for dates, a double for numeric
				// types and the text for everything else.
				if (string.IsNullOrEmpty(_persistedValue))
					{
					return null;
					}
				if (VariableType == VariableType.Date)
					{
					return DateValue;
					}
				if (VariableType.HasNumericValue())
					{
					return NumericValue;
					}
				return _persistedValue;
				}
			}

		/// <summary>
		/// Returns true if the variable has a value.
		/// </summary>
		internal bool HasValue
			{
			get { return !string.IsNullOrEmpty(_persistedValue); }
			}

		/// <summary>
		/// True if scheduled but not entered
		/// </summary>
		internal readonly bool IsMissingValue;

		/// <summary>
		/// Returns true if the vairable is null (MIAE or blank).
		/// </summary>
		internal bool IsNull
			{
			get { return IsMissingValue || string.IsNullOrEmpty(_persistedValue); }
			}

		internal readonly bool IsPartOfEncounter;
		
		
		internal DateTime DateValue
			{
			// Parsed using the current culture, which matches the constructor's conversion of
			// neutral dates into that culture.
			get { return DateTime.Parse(_persistedValue); }
			}

		internal double NumericValue
			{
			get
				{
				if (string.IsNullOrEmpty(_persistedValue))
					{
					return double.NaN;
					}
				return double.Parse(_persistedValue, System.Globalization.NumberStyles.Float);
				}
			}

		internal readonly VariableType VariableType;

		public VariableValue(VariableType variableType, string name, string value, Guid? documentId, bool isMissingValue,
			bool isPartOfEncounter)
			{
			IsMissingValue = isMissingValue;
			IsPartOfEncounter = isPartOfEncounter;
			_name = name;
			VariableType = variableType;
			// Dates are converted before HTML encoding, so the encoded text is what gets parsed,
			// compared and hashed later on.
			_persistedValue = (variableType == VariableType.Date)
				? DateUtils.ConvertNeutralDateToCurrentCulture(value)
				: value;
			_persistedValue = HttpUtility.HtmlEncode(_persistedValue);
			DocumentId = documentId;
			}

		/// <summary>
		/// Builds a sample value of the given type so that templates can be tried out: "1" for
		/// numeric types, today's date for dates and fixed text otherwise.
		/// </summary>
		public static VariableValue CreateValueForValidation(VariableType type)
			{
			var value = "Test String Value";
			if (type.HasNumericValue())
				{
				value = "1";
				}
			else if (type == VariableType.Date)
				{
				value = DateUtils.GetNeutralDate(DateTime.Now);
				}
			return new VariableValue(type, "", value, null, false, false);
			}

		internal VariableValue CreateCloneWithNoValue()
			{
			return new VariableValue(VariableType, "", "", null, IsMissingValue, IsPartOfEncounter);
			}

		/// <summary>
		/// Unlike the constructor, this stores newValue exactly as given, without HTML encoding or
		/// date conversion.
		/// </summary>
		internal void SetValue(string newValue)
			{
			_persistedValue = newValue;
			}

		/// <summary>
		/// Empty values sort before non-empty ones. Dates and numbers are compared as parsed
		/// values, and all other types by ordinal string order.
		/// </summary>
		public int CompareTo(object compareObject)
			{
			if (compareObject == null)
				{
				return 1;
				}

			// A non-VariableValue argument throws InvalidCastException.
			var otherVariableValue = (VariableValue) compareObject;
			var isNull = string.IsNullOrEmpty(ToString());
			var otherIsNull = string.IsNullOrEmpty(otherVariableValue.ToString());

			if (isNull)
				{
				if (otherIsNull)
					{
					return 0;
					}
				return -1;
				}
			if (otherIsNull)
				{
				return 1;
				}

			if (VariableType == VariableType.Date)
				{
				return DateValue.CompareTo(otherVariableValue.DateValue);
				}

			if (VariableType.HasNumericValue())
				{
				return NumericValue.CompareTo(otherVariableValue.NumericValue);
				}

			return String.Compare(_persistedValue ?? "", otherVariableValue._persistedValue ?? "", StringComparison.Ordinal);
			}

		public override bool Equals(object obj)
			{
			return Equals((VariableValue) obj);
			}

		/// <summary>
		/// Tests for equality.
		/// Numeric fields compare to the fourth decimal place.
		/// Dates compare without comparing the time.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(VariableValue other)
			{
			var isNull = string.IsNullOrEmpty(_persistedValue);
			var otherIsNull = string.IsNullOrEmpty(other?._persistedValue);
			// For performance reasons, we will rate nulls as equal. It is assumed that this method is going to be used by the Audit Trail.

			if (isNull)
				{
				return otherIsNull;

				}
			if (otherIsNull)
				{
				return false;
				}

			if (VariableType == VariableType.Date)
				{
				return DateValue == other.DateValue;

				}

			if (VariableType.HasNumericValue())
				{
				// Two numbers are equal if they differ by less than 0.0001, so 1.00001 equals
				// 1.00002.
				return Math.Abs(NumericValue - other.NumericValue) < 0.0001;
				}

			return _persistedValue.Equals(other._persistedValue);
			}

		public override int GetHashCode()
			{
			// Not using base.GetHashCode here because CompareTo may return 0 for different values
			if (!string.IsNullOrEmpty(_persistedValue))
				{
				// Values that Equals treats as the same, such as "1.0" and "1", can still get
				// different hash codes.
				return _persistedValue.GetHashCode();
				}
			return 0;
			}

		/// <summary>
		/// The value of the input field
		/// </summary>
		public override string ToString()
			{
			return _persistedValue ?? "";
			}

		public string toString()
			{
			return ToString();
			}
		}
	}
