using System;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;


namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    /// <summary>
    /// Data-entry model for one recorded change to a variable value, built from a business history
    /// item for the public interface.
    /// </summary>
    public class VariableValueHistoryItemModel
    {
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public Nullable<int> IntervalId { get; set; }
        public Nullable<int> EncounterId { get; set; }
        public int UserId { get; set; }
        public string Username { get; set; }
        public int VariableId { get; set; }
        public ChangeAction Action { get; set; }
        public CymeVik.Common.Core.DataTypes.CymeVikDateTime ActionDate { get; set; }
        public CymeVik.Common.Core.DataTypes.CymeVikDateTime EffectiveDateTime { get; set; }
        public string ChangeReason { get; set; }
        public dynamic PriorValue { get; set; }
        public dynamic Value { get; set; }

        public VariableValueHistoryItemModel()
        {
        }

        public VariableValueHistoryItemModel(DataEntryVariableValueHistoryItem historyItem)
        {
            ProjectId = historyItem.ProjectId;
            SubjectId = historyItem.SubjectId;
            IntervalId = historyItem.IntervalId;
            EncounterId = historyItem.EncounterId;
            UserId = historyItem.UserId;
            Username = historyItem.Username;
            VariableId = historyItem.VariableId;
            Action = historyItem.Action;
            ActionDate = historyItem.ActionDate;
            EffectiveDateTime = historyItem.EffectiveDateTime;
            ChangeReason = historyItem.ChangeReason;
            //the casting done within GetValueForModel resembles first normalizing data to same format
            //as data coming from the web portal, then the explicit cast/ conversion does what is needed
            Value = GetValueForModel(historyItem.Value);
            // PriorValue goes through the same conversion as Value so both sides of a change
            // compare in one format.
            PriorValue = GetValueForModel(historyItem.PriorValue);
        }

        /// <summary>
        /// Used for logging, so only identifying fields and the new value are included.
        /// </summary>
        public override string ToString()
        {
            return string.Format("EncounterId: {0}, VariableId: {1}, Change: {2}, Value: {3}.", EncounterId, VariableId, Action, Value);
        }

        /// <summary>
        /// Null passes through as null, a DateTime is cast to CymeVikDate so the model carries
        /// the same date type the portal sends, and any other value is returned unchanged.
        /// </summary>
        private static dynamic GetValueForModel(dynamic value)
        {
            // A DateTime value loses any distinction from a date here, so a time part is only kept
            // if the CymeVikDate conversion keeps it.
            return (value == null) ? null : (value is DateTime ? (CymeVik.Common.Core.DataTypes.CymeVikDate) value : value);
        }
    }
}
