/*
 * Checks a project's setup once, in the constructor, and exposes the results as read-only
 * properties. Initialization loads the unassigned role sites and the special-variable flags. It
 * then adds a warning for each failed setup check in a fixed order. It also collects empty
 * variable groups by walking the export-entity tree recursively. Finally, it lists required custom
 * variables that have no value row. The results are a snapshot taken at construction and are not
 * refreshed later.
 */
using System.Collections;
using System.Data;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Security;
using CymeVik.CymeVikAdministratriveServices;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Business.CustomReports;
using CymeVik.Business.ExportEntity;
using Variable=CymeVik.Business.Variables.Variable;

namespace CymeVik.Business.Projects
{
	public class ProjectValidator
	{
		/// <summary>
		/// The interval flags start false and become true once any interval row sets them, as
		/// PopulateIntervalWarnings does.
		/// </summary>
		private bool _hasBaseLine = false;
		private bool _hasDeathDate = false;
		private bool _hasDiscontinuationDate = false;
		private bool _hasFixedIntervals = false;
		private bool _hasScreeningStatusVariable = false;
		private Project _project;
		private IList _warnings = new ArrayList();
		private UserRoleProjectSiteDataSet _unassignedUserRoles;
		private IList _incompleteProjectVariables = new ArrayList();
		private IList _emptyVariableGroups = new ArrayList();

		public IList EmptyVariableGroups
		{
			get
			{
				return _emptyVariableGroups;
			}
		}

		public bool HasBaseLine
		{
			get
			{
				return _hasBaseLine;
			}
		}

		public bool HasDeathDate
		{
			get
			{
				return _hasDeathDate;
			}
		}

		public bool HasDiscontinuationDate
		{
			get
			{
				return _hasDiscontinuationDate;
			}
		}

		public bool HasFixedIntervals
		{
			get
			{
				return _hasFixedIntervals;
			}
		}

		public bool HasScreeningStatusVariable
		{
			get
			{
				return _hasScreeningStatusVariable;
			}
		}

		public IList IncompleteProjectVariables
		{
			get
			{
				return _incompleteProjectVariables;
			}
		}

		public UserRoleProjectSiteDataSet UnassignedUserRoles
		{
			get
			{
				return _unassignedUserRoles;
			}
		}
				
		public IList Warnings
		{
			get
			{
				return _warnings;
			}
		}

		public ProjectValidator(Project project)
		{
			_project = project;
			Initialize();			
		}

		private void Initialize()
		{
			// Calling Value on a null SqlInt32 ProjectId or CustomerId throws, so the project must
			// already have both ids before it can be validated.
			_unassignedUserRoles = ProjectManager.SelectRoleSitesWithoutUser(_project.ProjectId.Value);
			_hasDeathDate = VariableManager.HasSpecialVariableBeenSet(_project.CustomerId.Value, _project.ProjectId, SpecialVariableType.LastSubjectAlive);
			_hasDiscontinuationDate = VariableManager.HasSpecialVariableBeenSet(_project.CustomerId.Value, _project.ProjectId, SpecialVariableType.StudyDiscontinuation);

			if(_unassignedUserRoles.UserRoleProjectSite.Count > 0)
			{
				_warnings.Add(ProjectValidationWarning.UserRolesNotAssigned);
			}

			if(_project.IsSubjectNameExportAllowed)
			{
				_warnings.Add(ProjectValidationWarning.AllowSubjectNameToBeExported);
			}
			
			if(_project.IsSubjectNameShown)
			{
				_warnings.Add(ProjectValidationWarning.ShowSubjectName);
			}

			if(_project.UseProjectSpecificId == false)
			{
				_warnings.Add(ProjectValidationWarning.NoProjectSpecificId);
			}

			if(_project.IsMedicationInfoShown && _project.ProjectMedication.Medication.Count == 0)
			{
				_warnings.Add(ProjectValidationWarning.NoMedicationsIncluded);
			}

			PopulateEmptyVariableGroups(_project.ExportEntities.Children);

			if(EmptyVariableGroups.Count>0)
			{
				_warnings.Add(ProjectValidationWarning.EmptyVariableGroups);
			}

			// This must run before the screening check below, because HasScreeningStatusVariable
			// stays false until the interval rows have been scanned.
			PopulateIntervalWarnings();

			if(_project.AreSubjectsScreened && !HasScreeningStatusVariable)
			{
				_warnings.Add(ProjectValidationWarning.NoScreeningStatusInterval);
			}

			// Look for any custom variable that aren't answered.
			// The project custom variable dataset is the primary dataset.
			// The value may have just been set.  So the foreach below could skip
			// a value if it hasn't been saved yet.
			foreach(VariableDataEntryDataSet.VariableRow variableRow in _project.ProjectCustomVariable.Variable)
			{
				RequiredType requiredType = (RequiredType)variableRow.RequiredTypeId;
				if(requiredType == RequiredType.RequiredValidated || 
					requiredType == RequiredType.RequiredInvalidated)
				{
					// A required variable counts as incomplete when no value row exists
					// for it.
					string expr = "VariableId=" + variableRow.VariableId;
					// For example, a required variable with VariableId 17 and no row matching
					// "VariableId=17" in VariableValue is added to IncompleteProjectVariables.
					DataRow[] values = _project.ProjectCustomVariable.VariableValue.Select(expr);
					if(values.Length == 0)
					{
						_incompleteProjectVariables.Add(variableRow);
					}					
				}
			}
		}

		private void PopulateIntervalWarnings()
		{					
			foreach(IntervalDataSet.IntervalRow intervalRow in _project.Interval.Interval)
			{
				// Each flag is assigned only while it is still false, so a later interval with the
				// flag off cannot reset a true value.
				if(_hasBaseLine == false)
				{
					_hasBaseLine = intervalRow.IsBaseline;
				}
                
				if(_hasFixedIntervals == false)
				{
					_hasFixedIntervals = intervalRow.IsIntervalFixed;
				}

				if(_hasScreeningStatusVariable == false)
				{
					_hasScreeningStatusVariable = intervalRow.DeterminesScreeningStatus;
				}
			}
		}

		/// <summary>
		/// Depth-first walk of the tree. A DisplayOrderedExportEntity with no children counts as an
		/// empty variable group. The walk also descends into every node's children, so empty groups
		/// at any depth are found. A null child list ends that branch.
		/// </summary>
		private void PopulateEmptyVariableGroups(ArrayList children)
		{
			if(children == null) return;
			foreach(ExportEntityBase entity in children)
			{
				if(IsVariableGroupNode(entity)
					&& entity.Children.Count == 0)
				{
					_emptyVariableGroups.Add(entity);				
				}
				PopulateEmptyVariableGroups(entity.Children);
			}
		}
		
		private static bool IsVariableGroupNode(ExportEntityBase entity)
		{
			if(entity is DisplayOrderedExportEntity) return true;	

			return false;
		}
	}
}
