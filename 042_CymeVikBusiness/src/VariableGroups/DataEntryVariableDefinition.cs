/*
 * Carries the data-entry settings of one variable: ids and revision, prompt and layout values,
 * widths, limits, required-field behavior, type, an optional numeric calculation script, and its
 * missing-value and pick-list entries. DataEntryVariableGroupDefinition collects these objects in
 * its Variables list. The missing-value and pick-list definitions repeat VariableId and
 * VariableIdentity, which ties them back to this variable.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Expressions;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableDefinition
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataEntryVariableDefinition()
        {
        }

        #region Public Properties
		/// <summary>
		/// VariableIdentity and VariableId are stored as separate numbers, here and in the child
		/// definitions, with Revision alongside.
		/// </summary>
		public Int32 VariableIdentity { get; set; }
        public Int32 VariableId { get; set; }
        public Int32 Revision { get; set; }
        public Boolean AllowDoubleDataEntry { get; set; }
        public String AnswerControlSuffix { get; set; }
        /// <summary>
        /// Nullable widths and sizes stay null when unset. Non-nullable values such as DisplayOrder
        /// default to zero instead.
        /// </summary>
        public Int32? AnswerWidth { get; set; }
        public String CssClass { get; set; }
        public String DataEntryPrompt { get; set; }
        public String DataExportName { get; set; }
        public Int32? DecimalPoints { get; set; }
        public String DefaultValue { get; set; }
        public String Description { get; set; }
        public Int32 DisplayOrder { get; set; }
        public Boolean DisplayRequiredFieldIndicator { get; set; }
        public Int32? FieldSize { get; set; }
        public Boolean IncludeMissingValuesForExpression { get; set; }
        public Int32? IndentLevel { get; set; }
        public Boolean IsActive { get; set; }
        public Boolean IsExportable { get; set; }
        /// <summary>
        /// Defaults to DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime LastUpdateDate { get; set; }
        public Int32 LayoutTemplateTypeId { get; set; }
        public String LayoutTemplate { get; set; }
        public Int32? LeftColumnWidth { get; set; }
        /// <summary>
        /// The limits are kept as text; nothing in this class parses or checks them.
        /// </summary>
        public String MaxValue { get; set; }
        public String MinValue { get; set; }
        public Boolean NotNumbered { get; set; }
        public Int32? NumberOfTextLines { get; set; }
        public Int32? PromptWidth { get; set; }
        public RequiredType RequiredType { get; set; }
        public Int32? RightColumnWidth { get; set; }
        public Boolean SubjectSearchParameter { get; set; }
        public Int32 VariableGroupIdentity { get; set; }
        public Int32 VariableGroupId { get; set; }
        public String VariableName { get; set; }
        public VariableType VariableType { get; set; }
        /// <summary>
        /// Starts as an empty list, so reading it needs no null check unless a caller assigns null
        /// through the setter. PickLists below works the same way.
        /// </summary>
        public List<DataEntryVariableMissingValueDefinition> MissingValues
        {
            get { return _missingValues; }
            set { _missingValues = value; }
        }
        /// <summary>
        /// Has no default, so it is null until a script is assigned.
        /// </summary>
        public DataEntryScript NumericCalculation { get; set; }
        public List<DataEntryVariablePickListDefinition> PickLists
        {
            get { return _pickLists; }
            set { _pickLists = value; }
        }
        #endregion

		#region private
        private List<DataEntryVariableMissingValueDefinition> _missingValues = new List<DataEntryVariableMissingValueDefinition>();

		private List<DataEntryVariablePickListDefinition> _pickLists = new List<DataEntryVariablePickListDefinition>();
		#endregion

	}
}
