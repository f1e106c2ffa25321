/*
 * Holds one missing-value range of a variable, a numeric span with a display name and order, and
 * exposes its bounds through IMissingValue.
 */
using System.Web;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableMissingValueDefinition : IMissingValue
    {
        public int VariableMissingValueId { get; set; }
        public int VariableId { get; set; }
        public Identity VariableIdentity { get; set; }
        public string DisplayName { get; set; }
        public int DisplayOrder { get; set; }
        public double MissingValueBegin { get; set; }
        public double MissingValueEnd { get; set; }
        /// <summary>
        /// BeginValue and EndValue are read-only views of MissingValueBegin and MissingValueEnd for
        /// the interface; nothing here checks that begin is not above end.
        /// </summary>
        public double BeginValue { get { return this.MissingValueBegin; } }

        public double EndValue { get { return this.MissingValueEnd; } }

        #region Override object methods
        public override string ToString()
        {
            return $"Id: {this.VariableMissingValueId}, VariableId: {this.VariableId}, Display Name: {this.DisplayName}, Begin: {this.MissingValueBegin}, End: {this.MissingValueEnd}";
        }
        #endregion Override object methods
    }
}
