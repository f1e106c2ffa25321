/*
 * Copies one variable's definition into a model that describes how to show and check its answer
 * field. Only the constructor reads the source, and it maps the definition field by field. Some
 * fields are renamed or reshaped, for example the type becomes its integer id and the not-numbered
 * flag is inverted. Missing values and pick-list elements become child models, and a numeric
 * calculation becomes a ScriptModel tied to the variable id.
 */
namespace CymeVik.Web.Services.Models
{
    using System.Collections.Generic;
    using System.Linq;

    using CymeVik.Business.VariableGroups;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Web.Services.Models.DataEntry;

    public class VariableModel
    {
        #region Public Properties

        public int VariableGroupId { get; set; }

        public int Id { get; set; }

        public int Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Code { get; set; }

        public RequiredType RequiredType { get; set; }

        public string DataEntryPrompt { get; set; }

        public string Suffix { get; set; }

        public int? DecimalPlaces { get; set; }

        public string DefaultValue { get; set; }

        public int DisplayOrder { get; set; }

        public int? Length { get; set; }

        public string MaxValue { get; set; }

        public string MinValue { get; set; }

        public string CssClass { get; set; }

        public int? TextLines { get; set; }

        public int? IndentLevel { get; set; }

        public string LayoutTemplate { get; set; }
        public int? LayoutTemplateType { get; set; }

        public bool RequiredIndicator { get; set; }

        public bool Numbered { get; set; }

        public int? LeftWidth { get; set; }

        public int? RightWidth { get; set; }

        public int? PromptWidth { get; set; }

        public int? AnswerWidth { get; set; }

        public IEnumerable<VariableMissingValueModel> MissingValues { get; set; }

        public IEnumerable<VariablePickListElementModel> PickListElements { get; set; }

        public ScriptModel NumericCalculation { get; set; }
        
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Unlike the group model, LayoutTemplate is copied whatever the template type.
        /// LayoutTemplateType stays a nullable integer id here rather than an enum.
        /// </summary>
        public VariableModel(DataEntryVariableDefinition variable)
        {
            this.VariableGroupId = variable.VariableGroupId;
            this.Id = variable.VariableId;
            // Only the Id of VariableType is kept, so Type is a plain integer rather than the type
            // object.
            this.Type = variable.VariableType.Id;
            this.Name = variable.VariableName;
            this.Description = variable.Description;
            // Code takes the data export name, not a separate code field.
            this.Code = variable.DataExportName;
            this.RequiredType = variable.RequiredType;
            this.DataEntryPrompt = variable.DataEntryPrompt;
            this.Suffix = variable.AnswerControlSuffix;
            this.DecimalPlaces = variable.DecimalPoints;
            this.DefaultValue = variable.DefaultValue;
            this.DisplayOrder = variable.DisplayOrder;
            this.Length = variable.FieldSize;
            this.MaxValue = variable.MaxValue;
            this.MinValue = variable.MinValue;
            this.CssClass = variable.CssClass;
            this.TextLines = variable.NumberOfTextLines;
            this.IndentLevel = variable.IndentLevel;
            this.LayoutTemplate = variable.LayoutTemplate;
            this.LayoutTemplateType = variable.LayoutTemplateTypeId;
            this.RequiredIndicator = variable.DisplayRequiredFieldIndicator;
            // Numbered is the inverse of NotNumbered, so a false NotNumbered gives true.
            this.Numbered = !variable.NotNumbered;
            this.LeftWidth = variable.LeftColumnWidth;
            this.RightWidth = variable.RightColumnWidth;
            this.PromptWidth = variable.PromptWidth;
            this.AnswerWidth = variable.AnswerWidth;
            // These two Select calls are not followed by ToList, so they run lazily. Each pass
            // over MissingValues or PickListElements builds new child models from the source
            // collection as it is at that moment.
            this.MissingValues = variable.MissingValues.Select(v => new VariableMissingValueModel(v));
            this.PickListElements = variable.PickLists.Select(v => new VariablePickListElementModel(v));
            // NumericCalculation is null when the variable has none. When present, the ScriptModel
            // also gets the variable id, which the group's dependency script does not receive.
            if (variable.NumericCalculation != null)
            {
                this.NumericCalculation = new ScriptModel(variable.VariableId, variable.NumericCalculation);
            }
        }
        #endregion
    }
}
