/*
 * Converts one data entry variable definition into the API model sent to clients. The variable's
 * type is reduced to its numeric ID and the NotNumbered flag is flipped into Numbered. Missing
 * value ranges and pick list entries are exposed as LINQ projections over the definition's
 * collections. A numeric calculation script is attached only when the definition has one, and it
 * is keyed by this variable's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiVariableModel
  {
    public int Id { get; set; }
    public int Revision { get; set; }
    public bool DoubleDataEntry { get; set; }
    public string Suffix { get; set; }
    public int? AnswerWidth { get; set; }
    public string CssClass { get; set; }
    public string DataEntryPrompt { get; set; }
    /// <summary>
    /// Filled from the definition's data export name.
    /// </summary>
    public string Code { get; set; }
    public int? DecimalPlaces { get; set; }
    public string DefaultValue { get; set; }
    public string Description { get; set; }
    public int DisplayOrder { get; set; }
    public bool RequiredIndicator { get; set; }

    public int? Length { get; set; }
    public bool IncludeMissingValuesForExpression { get; set; }
    public int? IndentLevel { get; set; }
    public bool Active { get; set; }
    public bool Exportable { get; set; }
    public DateTime? LastUpdateDate { get; set; }
    public string LayoutTemplate { get; set; }
    /// <summary>
    /// A raw numeric ID here, while the group model holds the layout template type as an enum.
    /// </summary>
    public int? LayoutTemplateType { get; set; }
    public int? LeftWidth { get; set; }
    public string MaxValue { get; set; }
    public string MinValue { get; set; }
    public bool Numbered { get; set; }
    public int? TextLines { get; set; }
    public int? PromptWidth { get; set; }
    public RequiredType RequiredType { get; set; }
    public int? RightWidth { get; set; }
    public bool SubjectSearchParameter { get; set; }
    public int VariableGroupId { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// The numeric ID of the variable type, not the type object itself.
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// These two sequences are deferred Select projections with no ToList. Each enumeration, such
    /// as a second pass by a serializer, builds fresh element models from the definition's current
    /// collections.
    /// </summary>
    public IEnumerable<ApiVariableMissingValueModel> MissingValues { get; set; }
    public IEnumerable<ApiVariablePickListElementModel> PickListElements { get; set; }
    public ApiScriptModel NumericCalculation { get; set; }

    public ApiVariableModel() { }

    /// <summary>
    /// The definition, its VariableType, MissingValues and PickLists are all dereferenced without
    /// null checks, so each must be present.
    /// </summary>
    public ApiVariableModel(DataEntryVariableDefinition variable)
    {
      Id = variable.VariableId;
      Revision = variable.Revision;
      DoubleDataEntry = variable.AllowDoubleDataEntry;
      Suffix = variable.AnswerControlSuffix;
      AnswerWidth = variable.AnswerWidth;
      CssClass = variable.CssClass;
      DataEntryPrompt = variable.DataEntryPrompt;
      Code = variable.DataExportName;
      DecimalPlaces = variable.DecimalPoints;
      DefaultValue = variable.DefaultValue;
      Description = variable.Description;
      DisplayOrder = variable.DisplayOrder;
      RequiredIndicator = variable.DisplayRequiredFieldIndicator;
      Length = variable.FieldSize;
      IncludeMissingValuesForExpression = variable.IncludeMissingValuesForExpression;
      IndentLevel = variable.IndentLevel;
      Active = variable.IsActive;
      Exportable = variable.IsExportable;
      LastUpdateDate = variable.LastUpdateDate;
      LayoutTemplate = variable.LayoutTemplate;
      LayoutTemplateType = variable.LayoutTemplateTypeId;
      LeftWidth = variable.LeftColumnWidth;
      MaxValue = variable.MaxValue;
      MinValue = variable.MinValue;
      // Negated: a definition with NotNumbered false yields Numbered true.
      Numbered = !variable.NotNumbered;
      TextLines = variable.NumberOfTextLines;
      PromptWidth = variable.PromptWidth;
      RequiredType = variable.RequiredType;
      RightWidth = variable.RightColumnWidth;
      SubjectSearchParameter = variable.SubjectSearchParameter;
      VariableGroupId = variable.VariableGroupId;
      Name = variable.VariableName;
      Type = variable.VariableType.Id;

      MissingValues = variable.MissingValues.Select(v => new ApiVariableMissingValueModel(v));
      PickListElements = variable.PickLists.Select(v => new ApiVariablePickListElementModel(v));

      // A variable without a calculation leaves NumericCalculation null. The script model receives
      // the variable ID so the script can be tied back to its variable.
      if (variable.NumericCalculation != null)
      {
        NumericCalculation = new ApiScriptModel(variable.VariableId, variable.NumericCalculation);
      }
    }
  }
}
