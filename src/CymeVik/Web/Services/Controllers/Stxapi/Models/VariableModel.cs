/*
 * Converts a DataEntryVariableDefinition into the field definition a data-entry client renders.
 * Nearly every value is copied as is, and a few change name or shape. The type becomes its numeric
 * Id, NotNumbered is inverted into Numbered, and the layout template type is kept as a nullable
 * int id. Missing values and pick-list elements are converted into their own models and turned
 * into lists, and each stays null when the definition has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    /// <summary>
    /// One field's definition for data entry, copied from a variable revision. LastUpdateDate is
    /// the revision's, for caching.
    /// </summary>
    public class VariableModel
    {
        public int VariableGroupId { get; set; }
        public int Id { get; set; }
        public int Revision { get; set; }
        /// <summary>
        /// Holds VariableType.Id rather than the type object, so the output carries a plain number.
        /// </summary>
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
        /// <summary>
        /// The minimum and maximum values are strings, passed through unparsed in whatever form the
        /// definition stores them.
        /// </summary>
        public string MaxValue { get; set; }
        public string MinValue { get; set; }
        public string CssClass { get; set; }
        public int? TextLines { get; set; }
        public int? IndentLevel { get; set; }
        public string LayoutTemplate { get; set; }
        /// <summary>
        /// Kept as the nullable id, not the LayoutTemplateType enum that VariableGroupRevisionModel
        /// uses.
        /// </summary>
        public int? LayoutTemplateType { get; set; }
        public bool RequiredIndicator { get; set; }
        public bool Numbered { get; set; }
        public bool External { get; set; }
        public int? LeftWidth { get; set; }
        public int? RightWidth { get; set; }
        public int? PromptWidth { get; set; }
        public int? AnswerWidth { get; set; }
        public DateTime? LastUpdateDate { get; set; }
        public IEnumerable<VariableMissingValueModel> MissingValues { get; set; }
        public IEnumerable<VariablePickListElementModel> PickListElements { get; set; }

        public VariableModel() { }

        public VariableModel(DataEntryVariableDefinition variable)
        {
            VariableGroupId = variable.VariableGroupId;
            Id = variable.VariableId;
            Revision = variable.Revision;
            Type = variable.VariableType.Id;
            Name = variable.VariableName;
            Description = variable.Description;
            Code = variable.Code;
            RequiredType = variable.RequiredType;
            DataEntryPrompt = variable.DataEntryPrompt;
            Suffix = variable.AnswerControlSuffix;
            // DecimalPoints becomes DecimalPlaces here, and FieldSize below becomes Length. Only
            // the names change, not the values.
            DecimalPlaces = variable.DecimalPoints;
            DefaultValue = variable.DefaultValue;
            DisplayOrder = variable.DisplayOrder;
            Length = variable.FieldSize;
            MaxValue = variable.MaxValue;
            MinValue = variable.MinValue;
            CssClass = variable.CssClass;
            TextLines = variable.NumberOfTextLines;
            IndentLevel = variable.IndentLevel;
            LayoutTemplate = variable.LayoutTemplate;
            LayoutTemplateType = variable.LayoutTemplateTypeId;
            RequiredIndicator = variable.DisplayRequiredFieldIndicator;
            // Inverted: a definition with NotNumbered false gives Numbered true, and NotNumbered
            // true gives Numbered false.
            Numbered = !variable.NotNumbered;
            External = variable.External;
            LeftWidth = variable.LeftColumnWidth;
            RightWidth = variable.RightColumnWidth;
            PromptWidth = variable.PromptWidth;
            AnswerWidth = variable.AnswerWidth;
            LastUpdateDate = variable.LastUpdateDate;
            // The null-conditional keeps MissingValues null when the definition has no list,
            // rather than empty. An empty source list still gives an empty list.
            MissingValues = variable.MissingValues?.Select(v => new VariableMissingValueModel(v)).ToList();
            // The same applies to pick lists. Each element becomes one
            // VariablePickListElementModel, and Select keeps the source order.
            PickListElements = variable.PickLists?.Select(v => new VariablePickListElementModel(v)).ToList();
        }
    }
}
