/*
 * Copies a variable group's definition into a form-layout model for data entry. It carries naming,
 * ordering, column widths, display switches and layout template text, plus one VariableModel per
 * variable and an optional dependency script. Everything is read once in the only constructor. The
 * layout template strings are copied only for user-defined templates. With no parameterless
 * constructor, an instance can only be made from a DataEntryVariableGroupDefinition.
 */
namespace CymeVik.Web.Services.Models
{
    using System.Collections.Generic;
    using System.Linq;

    using CymeVik.Business.Variables;
    using CymeVik.Business.VariableGroups;
    using CymeVik.Common.Core.Enums;
    using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;

    public class VariableGroupModel
    {
        #region Public Properties

        public int Id { get; set; }

        public VariableGroupCategory Category { get; set; }

        public int Revision { get; set; }

        public bool MultipleRevisions { get; set; }

        public string Name { get; set; }

        public int Order { get; set; }

        public int AnswerWidth { get; set; }

        public string CssClass { get; set; }

        public string Description { get; set; }

        public bool DisplayRequiredFieldIndicators { get; set; }

        public bool DisplayVariableNumbers { get; set; }

        public bool DisplayName { get; set; }

        public string Layout { get; set; }

        /// <summary>
        /// Only UserDefined fills the five template strings below. With any other type they stay
        /// null, and the layout comes from Layout and this type.
        /// </summary>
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

        public DataEntry.ScriptModel Dependency { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Several properties take renamed source fields. For example, Order comes from
        /// DisplayOrder, DisplayName from IsNameDisplayed, PageBreakBefore from HasPageBreakBefore,
        /// and the four width fields from the group's Default widths.
        /// </summary>
        public VariableGroupModel(DataEntryVariableGroupDefinition group)
        {
            this.Id = group.VariableGroupId;
            this.Category = group.Category;
            this.Revision = group.Revision;
            this.MultipleRevisions = group.MultipleRevisions;
            this.Name = group.VariableGroupName;
            this.Order = group.DisplayOrder;
            this.AnswerWidth = group.DefaultAnswerWidth;
            this.CssClass = group.CssClass;
            this.Description = group.Description;
            this.DisplayRequiredFieldIndicators = group.DisplayRequiredFieldIndicators;
            this.DisplayVariableNumbers = group.DisplayVariableNumbers;
            this.DisplayName = group.IsNameDisplayed;
            this.Layout = group.Layout;
            this.LayoutTemplateType = group.LayoutTemplateType;
            
            if (this.LayoutTemplateType == LayoutTemplateType.UserDefined)
            {
                this.LayoutTemplate = group.LayoutTemplate;
                this.LayoutTemplateFooter = group.LayoutTemplateFooter;
                this.LayoutTemplateHeader = group.LayoutTemplateHeader;
                this.LayoutTemplateOverrideFooter = group.LayoutTemplateOverrideFooter;
                this.LayoutTemplateOverrideHeader = group.LayoutTemplateOverrideHeader;
            }
            this.LeftColumnWidth = group.DefaultLeftColumnWidth;
            this.PageBreakBefore = group.HasPageBreakBefore;
            this.PromptWidth = group.DefaultPromptWidth;
            this.RightColumnWidth = group.DefaultRightColumnWidth;
            // ToList maps the variables straight away, so the declared IEnumerable is backed by a
            // fixed list. Later changes to group.Variables do not show here.
            this.Variables = group.Variables.Select(v => new VariableModel(v)).ToList();
            // With no dependency on the group, Dependency stays null rather than holding an empty
            // script.
            if (group.Dependency != null)
            {
                this.Dependency = new DataEntry.ScriptModel(group.Dependency);
            }
        }

		#endregion
	}
}
