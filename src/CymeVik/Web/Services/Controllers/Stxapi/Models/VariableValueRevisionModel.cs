/*
 * Flattens a variable value revision into a model that records who acted, when, what action was
 * taken, and the new value.
 */
using System;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class VariableValueRevisionModel
    {
        public DateTime ActionDate { get; set; }

        public int ActionIndex { get; set; }

        public string ActionTaken { get; set; }

        public int UserId { get; set; }
        
        public string Username { get; set; }

        public string PickListDisplayName { get; set; }

        public int VariableId { get; set; }

        public VariableType VariableType { get; set; }

        public object VariableValue { get; set; }

        public VariableValueRevisionModel()
        {
        }

        public VariableValueRevisionModel(VariableValueRevision revision)
        {
            ActionDate = revision.ActionDate;
            ActionIndex = revision.ActionIndex;
            ActionTaken = revision.ActionTaken;
            UserId = revision.UserId;
            Username = revision.Username;
            // The display name is taken from the revision's NewPickListValue.
            PickListDisplayName = revision.NewPickListValue;
            VariableId = revision.VariableId;
            VariableType = revision.VariableType;
            // For Date variables the raw NewValue is cast to CymeVikDate before it is stored, and
            // all other types are stored unchanged. If the value cannot be converted to
            // CymeVikDate, the cast fails at runtime and the constructor throws.
            VariableValue =  revision.VariableType != VariableType.Date ? revision.NewValue : (CymeVikDate)revision.NewValue;
        }
    }
}
