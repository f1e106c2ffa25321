using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// This class is used during calculation and validation by Javascript through gvv to retrieve
    /// the variable values.
    /// <summary />
    public sealed class ReportVariableProvider
    {
        /// <summary>
        /// Gives scripts access to one scope's variables.
        /// </summary>
        private readonly IDictionary<int, ReportVariable> _reportVariables;

        public ReportVariableProvider(IDictionary<int, ReportVariable> reportVariables)
        {
            this._reportVariables = reportVariables;
        }

        public ReportVariable GetVariable(string variableIdString)
        {
            // Text that isn't a number throws FormatException here, while GetVariableForValidation
            // returns a placeholder instead.
            var variableId = int.Parse(variableIdString);
            if (this._reportVariables.TryGetValue(variableId, out var rv)) return rv;
            var msg = "Unknown VariableId: " + variableIdString;
            // Can happen briefly if renaming the variable, so don't log error.
            return ReportVariable.CreateNullReportVariable(msg, msg);
        }

        /// <summary>
        /// Function called recursively by report variables during variable validation to avoid Stack Overflow.
        /// <summary />
        public ReportVariable GetVariableForValidation(string variableIdString)
        {
            // Never throws, and returns a placeholder for bad text or an unknown id.
            if (int.TryParse(variableIdString, out var variableId) && this._reportVariables.TryGetValue(variableId, out var rv)) return rv;
            return ReportVariable.CreateNullReportVariable("Null Variable", "Null");
        }

        public object gvv(int variableId)
        {
            // An unknown id gives null to the script.
            if (!this._reportVariables.TryGetValue(variableId, out var rv)) return null;
            var vv = rv.displayValue;
            if (vv.VariableType == VariableType.Date)
            {
                if (!vv.IsNull)
                {
                    return vv.DateValue;
                }
                // Let Date Difference with null handle properly.
                return double.NaN;
            }

            // Review Checkbox missing value reports show blank
            if (vv.VariableType == VariableType.Checkbox)
            {
                if (!vv.IsNull) return vv.nanValue;
                // A null checkbox reads as 0 so that sums over checkboxes still work.
                return 0;
            }

            return vv.nanValue;
        }

        public object gvv(string variableId)
        {
            if (!int.TryParse(variableId, out var vId)) return null;
            return this.gvv(vId);
        }
    }
}
