/*
 * Maps a single variable value between the API and the business layer. The constructor copies
 * flags from a DataEntryVariableValue, derives Collected from them and wraps dates as CymeVikDate.
 * ToBusinessObject looks up the variable definition through a callback, normalizes Value to the
 * type the business rules expect, copies the flags, and attaches a document only for document or
 * signature variables.
 */
using System;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class VariableValueModel
    {
        public int Id { get; set; }
        /// <summary>
        /// Collected and Enabled default to true when a model is built without a source value.
        /// Collected is not read back by ToBusinessObject.
        /// </summary>
        public bool Collected { get; set; } = true;
        public string ChangeReason { get; set; }
        public Guid? DocumentId { get; set; }
        
        public bool Hidden { get; set; }
        public bool Enabled { get; set; } = true;

        public dynamic Value { get; set; }
        public DateTime? LastUpdateDate { get; set; }

        public VariableValueModel() { }

        public VariableValueModel(DataEntryVariableValue variableValue)
        {
            Id = variableValue.VariableId;
            // Collected is true only when the value is enabled and not hidden; for example,
            // Enabled=true with Hidden=true gives false.
            Collected = variableValue.Enabled && !variableValue.Hidden;

            Hidden = variableValue.Hidden;
            Enabled = variableValue.Enabled;
            DocumentId = variableValue.Document?.DocumentGlobalId;

            // Date values are wrapped as CymeVikDate so they serialize in the date wire format
            // rather than as a raw DateTime.
            Value = variableValue.VariableType == VariableType.Date
                ? (CymeVikDate)variableValue.Value
                : variableValue.Value;

            LastUpdateDate = variableValue.LastUpdateDate;
        }

        public DataEntryVariableValue ToBusinessObject(Func<int, DataEntryVariableDefinition> getVariableCallback)
        {
            // The callback must return the definition for Id, because its group, type and required
            // type seed the new business object.
            DataEntryVariableDefinition variable = getVariableCallback(Id);
            DataEntryVariableValue businessObject = new DataEntryVariableValue(Id, variable.VariableGroupId, variable.VariableType, variable.RequiredType);

            // NULL representing no value is special
            if (Value == null)
            {
                businessObject.Value = null;
            }
            else
            {
                //Model.Value stored as object, in memory is Int64, JSON serialized is Int32 which messes with business rules
                if (businessObject.VariableType.HasNumericValue() && Value is long)
                {
                    // For example, a numeric value held as the long 42 is stored as the int 42.
                    businessObject.Value = (int)Value;
                }
                else if (businessObject.VariableType == VariableType.Date)
                {
                    // serialized date values are passed as JObject for some reason
                    businessObject.Value = ((DateTime)CymeVikDate.FromJObject(Value)).Date;
                }
                else businessObject.Value = Value;
            }

            businessObject.ChangeReason = ChangeReason;
            businessObject.Enabled = Enabled;
            businessObject.Hidden = Hidden;
            // LastUpdateDate is copied through as is, and it may be null.
            businessObject.LastUpdateDate = LastUpdateDate;

            // A document is attached only when the variable type is document or signature,
            // DocumentId is present and Value is not null; in every other case Document is left as
            // the constructor set it.
            if (variable.VariableType.IsDocumentOrSignature() && DocumentId != null && Value != null)
                businessObject.Document = new DataEntryDocument(DocumentId.Value);

            return businessObject;
        }

        public override string ToString()
        {
            return $"V: {Id}, Value: {Value}, Enabled: {Enabled}, Hidden: {Hidden}";
        }
    }
}
