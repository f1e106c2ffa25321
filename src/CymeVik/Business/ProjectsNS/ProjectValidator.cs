/*
 * Checks a project once, inside the constructor, and exposes the results through read-only
 * properties. It loads the role and site pairs that have no user, checks the death date and
 * discontinuation special variables, and adds warning codes for project settings. It also scans
 * the intervals for baseline, fixed and screening-status rows. Nothing is recalculated after
 * construction, so later edits to the project are not reflected. Warnings appear in the order the
 * checks run.
 */
#region Namespace Directives

using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Business.ProjectsNS
	{
	public sealed class ProjectValidator
		{
		private readonly IList _emptyVariableGroups = new ArrayList();
		private readonly Project _project;
		private readonly IList _incompleteProjectVariables = new ArrayList();
		private readonly IList _warnings = new ArrayList();
		private bool _hasBaseLine;
		private bool _hasDeathDate;
		private bool _hasDiscontinuationDate;
		private bool _hasFixedIntervals;
		private bool _hasScreeningStatusVariable;
		private UserRoleProjectSiteDataSet.UserRoleProjectSiteDataTable _unassignedUserRoles;

		public ProjectValidator(Project project)
			{
			_project = project;
			Initialize();
			}

		public IList EmptyVariableGroups
			{
			get { return _emptyVariableGroups; }
			}

		public bool HasBaseLine
			{
			get { return _hasBaseLine; }
			}

		public bool HasDeathDate
			{
			get { return _hasDeathDate; }
			}

		public bool HasDiscontinuationDate
			{
			get { return _hasDiscontinuationDate; }
			}

		public bool HasFixedIntervals
			{
			get { return _hasFixedIntervals; }
			}

		public bool HasScreeningStatusVariable
			{
			get { return _hasScreeningStatusVariable; }
			}

		public IList IncompleteProjectVariables
			{
			get { return _incompleteProjectVariables; }
			}

		public UserRoleProjectSiteDataSet.UserRoleProjectSiteDataTable UnassignedUserRoles
			{
			get { return _unassignedUserRoles; }
			}

		public IList Warnings
			{
			get { return _warnings; }
			}

		private void Initialize()
			{
			_unassignedUserRoles = ProjectManager.SelectRoleSitesWithoutUser(_project.ProjectId.Value);
			_hasDeathDate = VariableManager.HasSpecialVariableBeenSet(_project.CustomerId, _project.ProjectId,
				SpecialVariableType.DeathDate);
			_hasDiscontinuationDate = VariableManager.HasSpecialVariableBeenSet(_project.CustomerId, _project.ProjectId,
				SpecialVariableType.Discontinuation);
			if (_unassignedUserRoles.Count > 0)
				{
				Warnings.Add(ProjectValidationWarning.UserRolesNotAssigned);
				}
			if (_project.IsSubjectNameExportAllowed)
				{
				Warnings.Add(ProjectValidationWarning.AllowSubjectNameToBeExported);
				}
			if (_project.IsSubjectNameShown)
				{
				Warnings.Add(ProjectValidationWarning.ShowSubjectName);
				}
			if (_project.UseProjectSpecificId == false)
				{
				Warnings.Add(ProjectValidationWarning.NoProjectSpecificId);
				}
			// Warns only when medication information is shown and the project has no medications.
			// Hiding the information suppresses the warning.
			if (_project.IsMedicationInfoShown && _project.ProjectMedication.Count == 0)
				{
				Warnings.Add(ProjectValidationWarning.NoMedicationsIncluded);
				}
			if (EmptyVariableGroups.Count > 0)
				{
				Warnings.Add(ProjectValidationWarning.EmptyVariableGroups);
				}
			// Must run before the screening check below, because HasScreeningStatusVariable is set
			// only by this interval scan. Without this call, any project that screens subjects
			// would always get the warning.
			PopulateIntervalWarnings();

			if (_project.AreSubjectsScreened)
				{
				if (!HasScreeningStatusVariable)
					{
					Warnings.Add(ProjectValidationWarning.NoScreeningStatusInterval);
					}
				}
			}

		/// <summary>
		/// Each flag latches once it is true, so it ends true if any interval row has the property.
		/// For example, baseline values of false, true, false leave HasBaseLine true.
		/// </summary>
		private void PopulateIntervalWarnings()
			{
			foreach (IntervalDataSet.IntervalRow row in _project.Interval)
				{
				if (!_hasBaseLine)
					{
					_hasBaseLine = row.IsBaseline;
					}
				if (!_hasFixedIntervals)
					{
					_hasFixedIntervals = row.IntervalTypeId == (int) IntervalType.Fixed;
					}
				if (!_hasScreeningStatusVariable)
					{
					_hasScreeningStatusVariable = row.DeterminesScreeningStatus;
					}
				}
			}
		}
	}
