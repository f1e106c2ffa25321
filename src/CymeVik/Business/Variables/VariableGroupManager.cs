/*
 * Static entry point for variable group work. Most methods pass straight through to
 * VariableGroupDAO or VariableGroupFacade, and a few add business steps around them. Copying loads
 * the source group with its child data, builds a new group for the target project, copies
 * settings, expression and variables, then renames codes and export names to avoid clashes before
 * saving. Every save through UpdateData first cleans the group and pushes its active state down to
 * its variables. GetVariableGroups loads groups, variables, pick lists and missing values into
 * separate collections, then links them in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Variables
{
    public static class VariableGroupManager
    {
        #region Public Functions

        /// <summary>
        /// A null category keeps the source group's category. The returned id is read from the new
        /// group after UpdateData has written it.
        /// </summary>
        public static int CopyVariableGroup(int userId, int customerId, ProjectValue project, Identity variableGroupIdentityToCopy, VariableGroupCategory? category = null)
        {
            VariableGroup variableGroupToCopy = SelectWithChildData(userId, variableGroupIdentityToCopy);
            VariableGroupCategory useCategory = category ?? variableGroupToCopy.Category;
            // The new group takes the target project's double-data-entry and versioning settings,
            // not those of the source's project.
            var newVariableGroup = new VariableGroup(userId, customerId, project.ProjectId, project.AllowDoubleDataEntry, project.UseVersioning, useCategory);
            // Details must be copied before the save, because UpdateData writes the group and its
            // copied variables together.
            CopyVariableGroupDetails(userId, customerId, project, variableGroupToCopy, newVariableGroup);
            UpdateData(newVariableGroup, VariableGroupRequirednessChanges.None);
            return newVariableGroup.VariableGroupId;
        }
        
        public static List<IVariableGroup> GetAllVariableGroupsInProject(int customerId, int projectId, bool forProjectSetup, bool isActiveOnly)
        {
            return VariableGroupDAO.GetAllProjectVariableGroups(customerId, projectId, forProjectSetup, isActiveOnly);
        }

        /// <summary>
        /// The same DAO call as SelectCurrentPublishedVariableGroupsByCategory, but with a null
        /// category.
        /// </summary>
        public static VariableGroupLinkDataSet.VariableGroupDataTable GetLatestPublishedDataEntryVariableGroups(int customerId, int projectId)
        {
            return VariableGroupDAO.SelectCurrentPublishedVariableGroupsByCategory(customerId, projectId, null);
        }

        /// <summary>
        /// Returns variableGroups that match the variableGroupIdentities and externalVariableGroupIds.
        /// </summary>
        public static List<IVariableGroupExt> GetVariableGroups(IList<int> variableGroupIdentities, IList<int> externalVariableGroupIds)
        {
            // The DAO fills all four collections. Groups and variables are then found by
            // VariableGroupId and VariableId in the linking step.
            IDictionary<int, VariableGroupExtImpl> variableGroups = new Dictionary<int, VariableGroupExtImpl>();
            IDictionary<int, IVariableExt> variables = new Dictionary<int, IVariableExt>();
            List<IPickListElement> pickLists = new List<IPickListElement>();
            List<IMissingValue> missingValues = new List<IMissingValue>();
            VariableGroupDAO.GetVariableGroups(variableGroupIdentities, externalVariableGroupIds, variableGroups, variables, pickLists, missingValues);
            // Pick lists, missing values and variables are attached to their parents only here, so
            // the groups have no variables before this call.
            AssociateVariableGroupChildren(variableGroups, variables, pickLists, missingValues);
            // The result follows the dictionary's order and is not sorted.
            return variableGroups.Values.Cast<IVariableGroupExt>().ToList();
        }

        /// <summary>
        /// Returns the entities that use the specified variable group.
        /// </summary>
        public static IList<UsingEntityWithParent> GetWhereUsed(int? projectId, int variableGroupId)
        {
            // projectId may be null and is passed on unchanged.
            return VariableGroupDAO.GetVariableGroupWhereUsed(projectId, variableGroupId);
        }

        public static VariableGroupLinkDataSet.VariableGroupDataTable SelectCurrentPublishedVariableGroupsByCategory(int customerId, int? projectId, VariableGroupCategory category)
        {
            return VariableGroupDAO.SelectCurrentPublishedVariableGroupsByCategory(customerId, projectId, category);
        }

        public static VariableGroupLinkDataSet.VariableGroupDataTable SelectLatestVariableGroupsByCategory(int customerId, int? projectId, VariableGroupCategory category)
        {
            return VariableGroupDAO.SelectLatestVariableGroupsByCategory(customerId, projectId, category);
        }

        public static List<SubjectVariableGroupSummary> SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry(int customerId, int projectId, int subjectId)
        {
            return VariableGroupDAO.SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry(customerId, projectId, subjectId);
        }

        public static VariableGroupLinkDataSet.VariableGroupDataTable GetSubjectVariableGroupsForSetup(int customerId)
        {
            return VariableGroupDAO.GetSubjectVariableGroupsForSetup(customerId);
        }

        public static List<VariableGroupRevision> GetVariableGroupRevisions(int variableGroupId)
        {
            return VariableGroupDAO.GetVariableGroupRevisions(variableGroupId);
        }

        public static VariableGroupLinkDataSet.VariableGroupDataTable SelectCanBeCopiedToOtherProjectsVariableGroups(int userId, int projectId)
        {
            return VariableGroupDAO.SelectCanBeCopiedToOtherProjects(userId, projectId);
        }

        /// <summary>
        /// CopyVariableGroup relies on this loading the group's variables, because it copies them
        /// from the result.
        /// </summary>
        public static VariableGroup SelectWithChildData(int userId, Identity variableGroupIdentity)
        {
            return VariableGroupFacade.SelectData(userId, variableGroupIdentity);
        }

        public static void Publish(int userId, Identity variableGroupIdentity, string changeReason, DateTime lastUpdateDate)
        {
            VariableGroupDAO.Publish(userId, variableGroupIdentity, changeReason, lastUpdateDate);
        }

        public static void UnPublish(int userId, Identity variableGroupIdentity, string changeReason, DateTime lastUpdateDate)
        {
            VariableGroupDAO.UnPublish(userId, variableGroupIdentity, changeReason, lastUpdateDate);
        }

        public static void DeleteAllRevisions(int userId, int variableGroupId)
        {
            // Removes every revision of the group and passes an empty change reason.
            VariableGroupDAO.DeleteAllRevisions(userId, variableGroupId, String.Empty);
        }

        public static Identity RevertRevision(int userId, Identity variableGroupIdentity)
        {
            return VariableGroupDAO.RevertRevision(userId, variableGroupIdentity);
        }

        public static Identity DeleteRevision(int userId, Identity variableGroupIdentity, string changeReason)
        {
            return VariableGroupDAO.DeleteRevision(userId, variableGroupIdentity, changeReason);
        }

        public static void UpdateLimitedData(VariableGroupLinkDataSet.VariableGroupDataTable variableGroups)
        {
            VariableGroupDAO.UpdateLimitedData(variableGroups);
        }

        /// <summary>
        /// Order matters: CleanData runs first, then each variable takes the group's active state,
        /// and only then does the facade write. This way the saved variables match the group's
        /// active flag.
        /// </summary>
        public static void UpdateData(VariableGroup variableGroup, VariableGroupRequirednessChanges? requirednessChangeOverride = null)
        {
            variableGroup.CleanData();
            SetVariableActiveFlag(variableGroup);
            VariableGroupFacade.UpdateData(variableGroup, requirednessChangeOverride);
        }

        /// <summary>
        /// After the save, original identities in both data sets are set to the current ones and
        /// rows are accepted, then a new VariableGroup is built over the same tables. The returned
        /// object starts from the saved state.
        /// </summary>
        public static VariableGroup UpdateDataAndRecreateVariableGroup(VariableGroup variableGroup, VariableGroupRequirednessChanges? requirednessChangeOverride = null)
        {
            UpdateData(variableGroup, requirednessChangeOverride);
            ResetOriginalVariableGroupId(variableGroup.VariableGroupDataSet);
            VariableManager.ResetOriginalVariableIdentity(variableGroup.VariableDataSet);
            return new VariableGroup(variableGroup.UserId, variableGroup.VariableGroupDataSet, variableGroup.VariableDataSet,
                                     variableGroup.PickListElementTable, variableGroup.MissingValueTable);
        }
        #endregion

        #region Group Support

        /// <summary>
        /// Links the loaded children in three passes. Missing values and pick list elements go to
        /// their variable by VariableId, then each variable goes to its group by VariableGroupId.
        /// An item whose parent was not loaded is dropped without error.
        /// </summary>
        private static void AssociateVariableGroupChildren(IDictionary<int, VariableGroupExtImpl> variableGroups, IDictionary<int, IVariableExt> variables,
                                                           List<IPickListElement> pickLists, List<IMissingValue> missingValues)
        {
            foreach (var missingValue in missingValues)
            {
                var variableId = missingValue.VariableId;
                IVariableExt variable;
                if (variables.TryGetValue(variableId, out variable))
                    variable.MissingValues.Add(missingValue);
            }
            foreach (var pickList in pickLists)
            {
                var variableId = pickList.VariableId;
                IVariableExt variable;
                if (variables.TryGetValue(variableId, out variable))
                    variable.PickListElements.Add(pickList);
            }
            // Variables go to their groups after their own children are attached. The same
            // variable objects are shared, so a group sees the pick lists and missing values added
            // above.
            foreach (var variable in variables.Values)
            {
                var variableGroupId = variable.VariableGroupId;
                VariableGroupExtImpl variableGroup;
                if (variableGroups.TryGetValue(variableGroupId, out variableGroup))
                    variableGroup.AddVariableToDictionary(variable);
            }
        }

        /// <summary>
        /// An inactive group deactivates every variable. A group that has just changed from
        /// inactive to active reactivates every variable. An active group that did not change
        /// leaves each variable's own flag as it is, so single variables can stay inactive.
        /// </summary>
        internal static void SetVariableActiveFlag(VariableGroup variableGroup)
        {
            if (!variableGroup.IsActive)
            {
                // The cast assumes each item is a Variable; any other implementation throws
                // InvalidCastException.
                foreach (var variableToDeactivate in variableGroup.Variables)
                    ((Variable)variableToDeactivate).IsActive = false;
            }
            else if (variableGroup.ChangedFromInactiveActive)
            {
                foreach (var variableToActivate in variableGroup.Variables)
                    ((Variable)variableToActivate).IsActive = true;
            }
        }

        /// <summary>
        /// Copies each row's current identity into OriginalVariableGroupIdentity and calls
        /// AcceptChanges. That marks the row unchanged, with the new identity as its original
        /// value.
        /// </summary>
        private static void ResetOriginalVariableGroupId(VariableGroupLinkDataSet dataSet)
        {
            for (var i = 0; i
                 < dataSet.VariableGroup.Count; i++)
            {
                var variableGroup = dataSet.VariableGroup[i];
                variableGroup.OriginalVariableGroupIdentity = variableGroup.VariableGroupIdentity;
                variableGroup.AcceptChanges();
            }
        }

        private static void CopyVariableGroupDetails(int userId, int customerId, ProjectValue project, VariableGroup variableGroupToCopy, VariableGroup newVariableGroup)
        {
            // A source group with no project counts as coming from a different project.
            var didCopyToDifferentProject = variableGroupToCopy.ProjectId == null || variableGroupToCopy.ProjectId.Value != project.ProjectId;
            string variableGroupNameForCopy = variableGroupToCopy.VariableGroupName;
            // The source name and the name for the copy start out equal. Only a copy within the
            // same project asks for a new name, using DoesNameExist to avoid a clash. The pair
            // drives the name changes on each variable below.
            string variableGroupIdentifierForCopy = variableGroupNameForCopy;
            if (!didCopyToDifferentProject)
            {
                variableGroupIdentifierForCopy = VariableUtils.GetVariableGroupNameForCopy(customerId, variableGroupNameForCopy, null, ServiceLocator<IVariableGroupServices>.Instance.DoesNameExist);
            }
            newVariableGroup.VariableGroupName = variableGroupIdentifierForCopy;
            newVariableGroup.CssClass = variableGroupToCopy.CssClass;
            newVariableGroup.DefaultAnswerWidth = variableGroupToCopy.DefaultAnswerWidth;
            newVariableGroup.DefaultLeftColumnWidth = variableGroupToCopy.DefaultLeftColumnWidth;
            newVariableGroup.DefaultPromptWidth = variableGroupToCopy.DefaultPromptWidth;
            newVariableGroup.DefaultRightColumnWidth = variableGroupToCopy.DefaultRightColumnWidth;
            newVariableGroup.Description = variableGroupToCopy.Description;
            newVariableGroup.DisplayRequiredFieldIndicators = variableGroupToCopy.DisplayRequiredFieldIndicators;
            newVariableGroup.DisplayVariableNumbers = variableGroupToCopy.DisplayVariableNumbers;
            newVariableGroup.Layout = variableGroupToCopy.Layout;
            newVariableGroup.LayoutTemplate = variableGroupToCopy.LayoutTemplate;
            newVariableGroup.LayoutTemplateFooter = variableGroupToCopy.LayoutTemplateFooter;
            newVariableGroup.LayoutTemplateHeader = variableGroupToCopy.LayoutTemplateHeader;
            newVariableGroup.LayoutTemplateTypeId = variableGroupToCopy.LayoutTemplateTypeId;
            newVariableGroup.LayoutTemplateOverrideFooter = variableGroupToCopy.LayoutTemplateOverrideFooter;
            newVariableGroup.LayoutTemplateOverrideHeader = variableGroupToCopy.LayoutTemplateOverrideHeader;
            // The expression is rebuilt from its text and user-defined functions with an alias
            // provider bound to the new group, not shared with the source.
            if (variableGroupToCopy.VariableGroupExpression != null)
            {
                var variableExpression = variableGroupToCopy.VariableGroupExpression;
                VariableExpression expression = new VariableExpression(new VariableAliasProvider(customerId, userId, newVariableGroup), null, variableExpression.Expression, variableExpression.UserDefinedFunctions);
                newVariableGroup.VariableGroupExpression = expression;
            }
            // Variables are copied first; the second loop renames them on the new group.
            foreach (Variable variable in variableGroupToCopy.Variables)
            {
                newVariableGroup.CopyVariable(variable, false);
            }

            //Set Code, Prompt, Description, Name, and Export Name
            foreach (Variable variable in newVariableGroup.Variables)
            {
                // Each code gets the group-name change and has every space removed. The new code
                // is used only if the new group does not already hold it; otherwise the copied
                // code stays.
                var newCode = VariableUtils.ApplyNumericSuffixChange(variable.Code, variableGroupNameForCopy, variableGroupIdentifierForCopy);
                newCode = newCode.Replace(" ", "");       //No Spaces in variable code
                if (!newVariableGroup.DoesCodeExistInVariableGroup(newCode))
                    variable.Code = newCode;              //If we are copying a variable group in the same project, then it is possible for the variable code to already exist.
                 
                // Prompt, description and name get the same name change with no uniqueness check,
                // and keep their spaces.
                variable.DataEntryPrompt = VariableUtils.ApplyNumericSuffixChange(variable.DataEntryPrompt, variableGroupNameForCopy, variableGroupIdentifierForCopy);
                variable.Description = VariableUtils.ApplyNumericSuffixChange(variable.Description, variableGroupNameForCopy, variableGroupIdentifierForCopy);
                variable.VariableName = VariableUtils.ApplyNumericSuffixChange(variable.VariableName, variableGroupNameForCopy, variableGroupIdentifierForCopy);

                //If we have exported by this name before then we need to modify the variable code for the export name to avoid errors on export. This will frequently happen when doing serial copies of the same variable group.
                if (EntityManager.DoesDataExportNameExist(customerId, project.ProjectId, int.MinValue, int.MinValue, DataSetExportableEntityType.Variable, variable.DataExportName, null) != null) 
                {
                    // When the export name is already used in the project, a new code is derived
                    // from the current one. Underscores in the old and new codes become spaces, so
                    // the same change can be applied to the text fields; for example, Weight_1
                    // becomes Weight 1.
                    var newExportName = newVariableGroup.GetVariableExportNameForCopy(variable.Code);
                    var variableGroupNameForExportName = variable.Code.Replace("_", " ");    
                    var variableGroupIdentifierForExportName = newExportName.Replace("_", " ");
                    // This replaces the code even when the uniqueness check above kept the copied
                    // code.
                    variable.Code = newExportName;

                    variable.DataEntryPrompt = VariableUtils.ApplyNumericSuffixChange(variable.DataEntryPrompt, variableGroupNameForExportName, variableGroupIdentifierForExportName);
                    variable.Description = VariableUtils.ApplyNumericSuffixChange(variable.Description, variableGroupNameForExportName, variableGroupIdentifierForExportName);
                    variable.VariableName = VariableUtils.ApplyNumericSuffixChange(variable.VariableName, variableGroupNameForExportName, variableGroupIdentifierForExportName);
                }
            }
        }
        #endregion
    }
}
