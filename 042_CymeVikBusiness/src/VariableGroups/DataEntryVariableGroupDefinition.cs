/*
 * Carries the data-entry settings of one variable group. These are its ids and revision, category,
 * layout template texts with override header and footer, and default column and prompt widths. It
 * also holds display and signature options, an optional dependency script and the variable
 * definitions it contains. It is a plain holder: nothing here validates the values or orders
 * Variables.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;
using CymeVik.Business.Expressions;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableGroupDefinition
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataEntryVariableGroupDefinition()
        {
        }

        #region Public Properties
        public Int32 VariableGroupIdentity { get; set; }
        public Int32 VariableGroupId { get; set; }
        public Int32 Revision { get; set; }
        public Boolean AllowDoubleDataEntry { get; set; }
        public Boolean AllowSubjectsToEnterData { get; set; }
        public VariableGroupCategory Category { get; set; }
        public String CssClass { get; set; }
        public Int32 CustomerId { get; set; }
        /// <summary>
        /// Default answer and prompt widths are required integers. The left and right column
        /// defaults are nullable and stay null when unset.
        /// </summary>
        public Int32 DefaultAnswerWidth { get; set; }
        public Int32? DefaultLeftColumnWidth { get; set; }
        public Int32 DefaultPromptWidth { get; set; }
        public Int32? DefaultRightColumnWidth { get; set; }
        public String Description { get; set; }
        public Int32 DisplayOrder { get; set; }
        public Boolean DisplayRequiredFieldIndicators { get; set; }
        public Boolean DisplayVariableNumbers { get; set; }
        public LayoutTemplateType LayoutTemplateType { get; set; }
        /// <summary>
        /// Header and footer each exist as a template value and an override value; this class does
        /// not choose between them.
        /// </summary>
        public String LayoutTemplateHeader { get; set; }
        public String LayoutTemplateOverrideHeader { get; set; }
        public String LayoutTemplate { get; set; }
        public String LayoutTemplateOverrideFooter { get; set; }

        public String LayoutTemplateFooter { get; set; }
        public String Layout { get; set; }
        public Boolean IsNameDisplayed { get; set; }
        public Boolean IsElectronicSignatureRequired { get; set; }
        
        public Boolean HasPageBreakBefore { get; set; }
        public String VariableGroupName { get; set; }
        public DateTime LastUpdateDate { get; set; }
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public DataEntryScript Dependency { get; set; }
	    /// <summary>
	    /// Starts as an empty list. The setter replaces the whole list and accepts null.
	    /// </summary>
	    public List<DataEntryVariableDefinition> Variables { get { return _variables; } set { _variables = value; } }
		#endregion

		#region private
        private List<DataEntryVariableDefinition> _variables = new List<DataEntryVariableDefinition>();
		#endregion
	}
}
