/*
 * Copies one revision of a variable group definition into an API model. The model holds the
 * group's display settings, its converted variables and an optional dependency script. The five
 * custom layout template strings are copied only when the layout type is UserDefined; for any
 * other type they stay null. Variables are converted once into a list, and the dependency is
 * wrapped only when the definition has one.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiVariableGroupRevisionModel
	{
		public int Id { get; set; }
		public VariableGroupCategory Category { get; set; }
		public int Revision { get; set; }
		public string Name { get; set; }

		public int AnswerWidth { get; set; }
		public string CssClass { get; set; }
		public string Description { get; set; }
		public bool DisplayRequiredFieldIndicators { get; set; }
		public bool DisplayVariableNumbers { get; set; }
		public bool DisplayName { get; set; }
		/// <summary>
		/// Copied for every layout type, unlike the LayoutTemplate strings below.
		/// </summary>
		public string Layout { get; set; }
		public LayoutTemplateType LayoutTemplateType { get; set; }
		public string LayoutTemplate { get; set; }
		public string LayoutTemplateFooter { get; set; }
		public string LayoutTemplateHeader { get; set; }
		public string LayoutTemplateOverrideFooter { get; set; }
		public string LayoutTemplateOverrideHeader { get; set; }

		/// <summary>
		/// The left and right column widths are nullable, but AnswerWidth and PromptWidth are not.
		/// </summary>
		public int? LeftColumnWidth { get; set; }
		public bool PageBreakBefore { get; set; }
		public int PromptWidth { get; set; }
		public int? RightColumnWidth { get; set; }

		public IEnumerable<ApiVariableModel> Variables { get; set; }

		public ApiScriptModel Dependency { get; set; }

		public ApiVariableGroupRevisionModel() { }

		public ApiVariableGroupRevisionModel(DataEntryVariableGroupDefinition group)
		{
			Id = group.VariableGroupId;
			Category = group.Category;
			Revision = group.Revision;
			Name = group.VariableGroupName;
			AnswerWidth = group.DefaultAnswerWidth;
			CssClass = group.CssClass;
			Description = group.Description;
			DisplayRequiredFieldIndicators = group.DisplayRequiredFieldIndicators;
			DisplayVariableNumbers = group.DisplayVariableNumbers;
			DisplayName = group.IsNameDisplayed;
			Layout = group.Layout;
			LayoutTemplateType = group.LayoutTemplateType;
			// The test reads the property just assigned from the group. For a non-UserDefined
			// type, all five template strings stay null even if the definition holds values for
			// them.
			if (LayoutTemplateType == LayoutTemplateType.UserDefined)
			{
				LayoutTemplate = group.LayoutTemplate;
				LayoutTemplateFooter = group.LayoutTemplateFooter;
				LayoutTemplateHeader = group.LayoutTemplateHeader;
				LayoutTemplateOverrideFooter = group.LayoutTemplateOverrideFooter;
				LayoutTemplateOverrideHeader = group.LayoutTemplateOverrideHeader;
			}
			LeftColumnWidth = group.DefaultLeftColumnWidth;
			PageBreakBefore = group.HasPageBreakBefore;
			PromptWidth = group.DefaultPromptWidth;
			RightColumnWidth = group.DefaultRightColumnWidth;
			// Materialised with ToList, so each ApiVariableModel is built once here and not again
			// on each enumeration.
			Variables = group.Variables.Select(v => new ApiVariableModel(v)).ToList();

			// Without a dependency, Dependency stays null rather than pointing to an empty script
			// model.
			if (group.Dependency != null)
			{
				Dependency = new ApiScriptModel(group.Dependency);
			}
		}
	}
}
