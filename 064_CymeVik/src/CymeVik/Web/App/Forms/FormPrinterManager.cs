/*
 * Builds a FormPrinter for one project by pairing a new PDF document with the project's interval
 * data and a list of variable groups. GetFormPrinter first asks the private helper for the groups,
 * then fetches project data by id. The helper takes the project's groups from
 * VariableGroupManager, appends three placeholder groups for the Behavior, Note and Output
 * categories, and returns the combined list sorted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Pdf;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Variables;

namespace CymeVik.Web.App.Forms {
    /// <summary>
    /// Responsible for packages together all parts necessary to print a form.
    /// </summary>
    public static class FormPrinterManager {
        /// <summary>
        /// The one value used for the id, the Identity and the argument after the category of all
        /// three placeholder groups, so each placeholder carries -1 in all three places.
        /// </summary>
        const int VariableGroupIdForCategories = -1;

        public static FormPrinter GetFormPrinter(int customerId, int projectId) {
            IList<IReferenceableVariableGroup> categories = GetReferenceableVariableGroups(customerId, projectId);
            var projectData = IntervalManager.SelectProjectData(projectId);

            return new FormPrinter(new CymeVik.Business.Pdf.PdfDocument(), projectData, categories);
        }

        private static IList<IReferenceableVariableGroup> GetReferenceableVariableGroups(int customerId, int projectId) {
            // The groups come back typed more narrowly, so each is cast to
            // IReferenceableVariableGroup before the placeholders of that interface type are
            // appended to the same list.
            List<IReferenceableVariableGroup> variableGroups = VariableGroupManager.GetAllVariableGroupsInProject(customerId, projectId, true, false).Cast<IReferenceableVariableGroup>().ToList();
            variableGroups.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), "", null, VariableGroupCategory.Behavior, VariableGroupIdForCategories, true, 1, true, false, false)); // for defining variables outside of variable groups
            variableGroups.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), "", null, VariableGroupCategory.Note, VariableGroupIdForCategories, true, 1, true, false, false)); // for defining variables outside of variable groups
            variableGroups.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), "", null, VariableGroupCategory.Output, VariableGroupIdForCategories, true, 1, true, false, false)); // for defining variables outside of variable groups

            // Sorting happens after the placeholders are appended, so each one lands among the
            // real groups of its own category instead of at the end; the order is by Category
            // first, then DisplayOrder.
            return variableGroups.SortCollection("Category,DisplayOrder");
        }
    }
}
