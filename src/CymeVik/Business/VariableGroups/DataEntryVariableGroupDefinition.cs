/*
 * Describes one variable group as a data-entry form section. It carries the group's identity and
 * customer, its display switches, its default widths, the separate pieces of its layout template
 * and the list of DataEntryVariableDefinition objects that belong to it. The class is plain data
 * with no logic beyond ToString.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableGroupDefinition
    {
        public Identity VariableGroupIdentity { get; set; }
        public int VariableGroupId { get; set; }
        public int Revision { get; set; }
        public bool AllowDoubleDataEntry { get; set; }
        public bool AllowSubjectsToEnterData { get; set; }
        public VariableGroupCategory Category { get; set; }
        public string CssClass { get; set; }
        public int CustomerId { get; set; }
        /// <summary>
        /// The answer and prompt widths are plain ints that read as 0 when unset, while the left
        /// and right column widths are nullable and read as null when unset.
        /// </summary>
        public int DefaultAnswerWidth { get; set; }
        public int? DefaultLeftColumnWidth { get; set; }
        public int DefaultPromptWidth { get; set; }
        public int? DefaultRightColumnWidth { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool DisplayRequiredFieldIndicators { get; set; }
        public bool DisplayVariableNumbers { get; set; }
        public LayoutTemplateType LayoutTemplateType { get; set; }
        /// <summary>
        /// The header, override header, template, override footer and footer are stored separately;
        /// this class neither combines them nor chooses between an override and its plain version.
        /// </summary>
        public string LayoutTemplateHeader { get; set; }
        public string LayoutTemplateOverrideHeader { get; set; }
        public string LayoutTemplate { get; set; }
        public string LayoutTemplateOverrideFooter { get; set; }
        public string LayoutTemplateFooter { get; set; }
		public string Layout { get; set; }
		public bool IsNameDisplayed { get; set; }
        public bool IsElectronicSignatureRequired { get; set; }
        public bool HasPageBreakBefore { get; set; }
        public string VariableGroupName { get; set; }
        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// Starts empty; the order is whatever the filler adds, because nothing here sorts by
        /// DisplayOrder.
        /// </summary>
        public List<DataEntryVariableDefinition> Variables { get; set; } = new List<DataEntryVariableDefinition>();

        #region Override object methods
        public override string ToString()
        {
            return $"Id: {this.VariableGroupId}, Name: {this.VariableGroupName}, Category: {this.Category}, Display Order: {this.DisplayOrder}";
       }
        #endregion Override object methods
    }
}
