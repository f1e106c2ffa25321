/*
 * Holds one pick-list element of a variable, with its display name, optional data-entry override,
 * ordering and numeric value. IPickListElement is served through alias properties over the
 * Variable-prefixed fields.
 */
using System;
using System.Web;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariablePickListDefinition : IPickListElement
    {
        public int VariablePickListElementId { get; set; }
        public Identity VariablePickListElementIdentity { get; set; }
        public Identity VariableIdentity { get; set; }
        public int VariableId { get; set; }
        public string DisplayName { get; set; }
        public string DataEntryOverride { get; set; }
        public int DisplayOrder { get; set; }
        /// <summary>
        /// DisplayOrderNew is a nullable double kept separately from the int DisplayOrder; nothing
        /// in this class keeps the two in step.
        /// </summary>
        public Nullable<double> DisplayOrderNew { get; set; }
        public bool IsMissingValue { get; set; }
        public double VariablePickListElementValue { get; set; }
        /// <summary>
        /// Unlike the other definitions, this LastUpdateDate is nullable, so an element may carry
        /// no update time.
        /// </summary>
        public Nullable<DateTime> LastUpdateDate { get; set; }
        /// <summary>
        /// These two aliases are read-only and simply return VariablePickListElementId and
        /// VariablePickListElementIdentity.
        /// </summary>
        public int PickListElementId { get { return this.VariablePickListElementId; } }
        public Identity PickListElementIdentity { get { return this.VariablePickListElementIdentity; } }
        /// <summary>
        /// This alias can be read and written, so setting PickListElementValue through the
        /// interface changes VariablePickListElementValue, and the reverse also holds.
        /// </summary>
        public double PickListElementValue { get { return this.VariablePickListElementValue; } set { this.VariablePickListElementValue = value; } }

        #region Override object methods
        public override string ToString()
        {
            return $"Id: {this.VariablePickListElementId}, VariableId: {this.VariableId}, Display Name: {this.DisplayName}";
        }
        #endregion Override object methods
    }
}
