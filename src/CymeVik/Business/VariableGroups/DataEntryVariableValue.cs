/*
 * Holds one variable's value in a variable group and works out how saving should treat it.
 * PrepareForSaving compares the value with the copy queried from storage and sets ValueModified.
 * Insert and Delete are then derived from that flag and LastUpdateDate. Document and signature
 * variables also compare the attached document's global id and take the stored DocumentId.
 */
using CymeVik.Business.Documents;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using System;

namespace CymeVik.Business.VariableGroups
{
	public class DataEntryVariableValue
	{
		private DataEntryDocument _document;

		/// <summary>
		/// A delete needs a stored row, shown by LastUpdateDate having a value, plus a value that
		/// has been cleared to null.
		/// </summary>
		internal bool Delete => ValueModified && LastUpdateDate.HasValue && Value == null;

		/// <summary>
		/// A modified value with no LastUpdateDate has never been stored, so it is written as a new
		/// row.
		/// </summary>
		internal bool Insert => ValueModified && !LastUpdateDate.HasValue;

		public string ChangeReason { get; set; }

		public bool Enabled { get; set; } = true;

		public bool Hidden { get; set; }

		public RequiredType RequiredType { get; }

		public dynamic Value { get; set; }

		public int VariableGroupId { get; }

		public int VariableId { get; }

		public VariableType VariableType { get; }
		
		public DateTime? LastUpdateDate { get; set; }

		internal bool ValueModified { get; set; }

		internal bool DisabledOrHidden { get; set; }

		public DataEntryDocument Document
		{
			get
			{
				return _document;
			}
			set
			{
				// Assigning null while no document is attached does nothing; any other assignment
				// stamps the document with this VariableId.
				if(_document == null && value == null)
				{
					return;
				}

				_document = value;

				if(_document != null)
				{
					_document.VariableId = VariableId;
				}
			}
		}

		public DataEntryVariableValue(int variableId, int variableGroupId, VariableType variableType, RequiredType requiredType)
		{
			VariableId = variableId;
			VariableGroupId = variableGroupId;
			VariableType = variableType;
			RequiredType = requiredType;
		}

		public DataEntryVariableValue Reset()
		{
			DisabledOrHidden = false;
			ValueModified = false;

			return this;
		}

		internal void PrepareForSaving(
			DataEntryVariableValue queriedVariableValue, 
			bool creatingNewCustomEntityRevision, 
			bool hasPriorRevision,
			bool trackHistory)
		{
			// Clears the flags from any earlier call, so they reflect only this comparison.
			Reset();

			if(!Enabled || Hidden)
			{
				DisabledOrHidden = true;
			}

			// hasPriorRevision is tested separately below.
			bool isNewTrackedRevision = trackHistory && creatingNewCustomEntityRevision;

			// A tracked new revision counts as modified even when the value equals the stored one.
			if(isNewTrackedRevision
				|| !VariableType.AreValuesEqual(Value, queriedVariableValue?.Value))
			{
				ValueModified = true;

				// Clearing LastUpdateDate makes Insert true, so the value is written as a new row
				// rather than updated.
				if(isNewTrackedRevision && !hasPriorRevision)
				{
					//this is a new revision so even if the value didn't change, mark it as modidifed so it is copied to the new revision
					LastUpdateDate = default;
				}
			}
			
			if(VariableType.IsDocumentOrSignature())
			{
				// A null id on only one side also differs, so attaching or removing a document
				// counts as a change.
				if(Document?.DocumentGlobalId != queriedVariableValue?.Document?.DocumentGlobalId)
				{
					ValueModified = true;
				}

				// Updates and deletes reuse the stored DocumentId, creating a document object if
				// none is attached; a missing stored id throws.
				if(ValueModified && !Insert)
				{
					ThrowIfNoDocumentId(queriedVariableValue);

					Document ??= new DataEntryDocument();

					Document.DocumentId = queriedVariableValue?.Document?.DocumentId;
				}
			}
		}

		internal void SetValueFromString(string value, VariableType variableType)
		{
			try
			{
				// An empty or null string becomes null instead of being converted.
				dynamic convertedValue = string.IsNullOrEmpty(value) ? null : variableType.ConvertToDataType(value);

				// Only a value that differs from the current one sets ValueModified.
				if(Value != convertedValue)
				{
					ValueModified = true;
					Value = convertedValue;
				}
			}
			catch(Exception ex)
			{
				throw new Exception($"Could not convert value ({value}) for VariableId {VariableId} to a {variableType}", ex);
			}
		}

		public string ToStringValue()
		{
			return VariableType.ToStringValue(Value);
		}

		public CymeVikError Validate(DataEntryVariableDefinition variable)
		{
			// Null values pass. NumericCalculation variables also pass, with their value cleared.
			if(Value == null || VariableType == VariableType.NumericCalculation)
			{
				Value = null;
				
				return null;
			}

			if(!VariableType.IsValidType(Value))
			{
				return ErrorDefinition
					.Entity
					.InvalidDataType
					.ToError(
						variable.Code, 
						Value.ToString(), 
						VariableType.ToString());
			}

			if(VariableType.IsDocumentOrSignature() 
				&& (Document?.DocumentGlobalId == null))
			{
				return ErrorDefinition
					.Entity
					.RequiredDataMissing
					.ToError(variable.Code, "DocumentId not provided");
			}

			// Create may return null, and then no rule errors are reported.
			VariableValuesRules rules = VariableValuesRules.Create(variable);

			return rules?.Validate(Value);
		}

		internal DataEntryVariableValue Copy()
		{
			// Only Value, Enabled and Hidden are carried over. Document, LastUpdateDate,
			// ChangeReason and the tracking flags start at their defaults.
			DataEntryVariableValue copy = new DataEntryVariableValue(VariableId, VariableGroupId, VariableType, RequiredType)
			{
				Value = Value,
				Enabled = Enabled,
				Hidden = Hidden
			};

			return copy;
		}

		public override string ToString()
		{
			return $"VG: {VariableGroupId}, V: {VariableId}, VariableType: {VariableType}, Value: {Value}, Enabled: {Enabled}, Hidden: {Hidden}";
		}

		private void ThrowIfNoDocumentId(DataEntryVariableValue queriedVariableValue)
		{
			// A value being saved as an update with no stored document is reported as a
			// concurrency error.
			if(queriedVariableValue?.Document?.DocumentId == null)
			{
				var msg = $"No document found in database for Variable Id {VariableId} ";
				var error = ErrorDefinition
					.General
					.ConcurrencyError
					.ToError(msg);

				throw new CymeVikException(msg, error);
			}
		}
	}
}
