/*
 * Converts a DataEntryVariableGroupDefinition into the form a data-entry client uses to lay out
 * one revision of a group. Most values are copied directly, and several are renamed, for example
 * DefaultAnswerWidth to AnswerWidth and IsNameDisplayed to DisplayName. The five template texts
 * are filled only for a user-defined layout. Each of the group's variables is converted through
 * VariableModel into a finished list.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// One revision of a variable group's definition, with its variables.
	/// </summary>
	public class VariableGroupRevisionModel
	{
		public int Id { get; set; }
		public VariableGroupCategory Category { get; set; }
		public int Revision { get; set; }
		public string Name { get; set; }
		public int Order { get; set; }
		/// <summary>
		/// AnswerWidth and PromptWidth always hold a value, while the left and right column widths
		/// may be null. All four come from the group's Default... width values.
		/// </summary>
		public int AnswerWidth { get; set; }
		public string CssClass { get; set; }
		public string Description { get; set; }
		public bool DisplayRequiredFieldIndicators { get; set; }
		public bool DisplayVariableNumbers { get; set; }
		public bool DisplayName { get; set; }
		public bool IsElectronicSignatureRequired { get; set; }
		public string Layout { get; set; }
		public LayoutTemplateType LayoutTemplateType { get; set; }
		public string LayoutTemplate { get; set; }
		public string LayoutTemplateFooter { get; set; }
		public string LayoutTemplateHeader { get; set; }
		public string LayoutTemplateOverrideFooter { get; set; }
		public string LayoutTemplateOverrideHeader { get; set; }
		public int? LeftColumnWidth { get; set; }
		public bool PageBreakBefore { get; set; }
		public int PromptWidth { get; set; }
		public int? RightColumnWidth { get; set; }
		public IEnumerable<VariableModel> Variables { get; set; }

		public VariableGroupRevisionModel() { }

		public VariableGroupRevisionModel(DataEntryVariableGroupDefinition group)
		{
			Id = group.VariableGroupId;
			Category = group.Category;
			Revision = group.Revision;
			Name = group.VariableGroupName;
			Order = group.DisplayOrder;
			AnswerWidth = group.DefaultAnswerWidth;
			CssClass = group.CssClass;
			Description = group.Description;
			DisplayRequiredFieldIndicators = group.DisplayRequiredFieldIndicators;
			DisplayVariableNumbers = group.DisplayVariableNumbers;
			DisplayName = group.IsNameDisplayed;
			IsElectronicSignatureRequired = group.IsElectronicSignatureRequired;
			Layout = group.Layout;
			LayoutTemplateType = group.LayoutTemplateType;
			// The user-defined template texts are copied only for that layout type.
			if (LayoutTemplateType == LayoutTemplateType.UserDefined)
			{
				// For any other layout type, all five template fields keep their default null, so
				// the model carries no template text for them.
				LayoutTemplate = group.LayoutTemplate;
				LayoutTemplateFooter = group.LayoutTemplateFooter;
				LayoutTemplateHeader = group.LayoutTemplateHeader;
				LayoutTemplateOverrideFooter = group.LayoutTemplateOverrideFooter;
				LayoutTemplateOverrideHeader = group.LayoutTemplateOverrideHeader;
			}
			LeftColumnWidth = group.DefaultLeftColumnWidth;
			// HasPageBreakBefore is exposed under the shorter name PageBreakBefore, with the value
			// unchanged.
			PageBreakBefore = group.HasPageBreakBefore;
			PromptWidth = group.DefaultPromptWidth;
			RightColumnWidth = group.DefaultRightColumnWidth;
			// ToList runs the conversion once, here, so the model holds finished VariableModel
			// objects rather than a deferred query. group.Variables is not null-checked, unlike
			// the missing-value and pick-list lists inside VariableModel.
			Variables = group.Variables.Select(v => new VariableModel(v)).ToList();
		}
	}
}
