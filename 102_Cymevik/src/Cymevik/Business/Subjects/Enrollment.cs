/*
 * Decides and performs a subject's entry into and removal from a project, working on one
 * ProjectSubject that stays null until the subject joins. The Can properties say whether each
 * action is allowed, based on the project's randomization and screening settings, the subject's
 * status, and its recorded encounters and data. The action methods then change the status on the
 * ProjectSubject or delete it. Enroll and Screen create the ProjectSubject on first use, at the
 * first site granting subject management. The parameterless UnEnroll works out the effective
 * screening status and then hands off to the other overload.
 */
using System;
using System.Data.SqlTypes;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Subjects
{
	public sealed class Enrollment
	{
		#region Facade Properties

		/// <summary>
		/// Mirror of CanRandomizeSubject for projects without randomization. An int.MinValue from
		/// GetFirstSiteForRole means there is no subject-management site. A subject not yet in the
		/// project may be enrolled only when the project does not screen subjects; one already in
		/// it, only when its status is Completed.
		/// </summary>
		public Boolean CanEnrollSubject
		{
			get
			{
				if (_projectValue.UseRandomization)
					return false;
				if (_projectValue.GetFirstSiteForRole(UserRoleEnum.SUBJECT_MANAGEMENT) == int.MinValue)
					return false;
				if (_projectSubject == null)
					return !_projectValue.AreSubjectsScreened;
				return _projectSubject.EnrollmentStatus == EnrollmentStatus.Completed;
			}
		}

		public Boolean CanRandomizeSubject
		{
			get
			{
				if (!_projectValue.UseRandomization)
					return false;
				if (_projectValue.GetFirstSiteForRole(UserRoleEnum.SUBJECT_MANAGEMENT) == int.MinValue)
					return false;
				if (_projectSubject == null)
					return !_projectValue.AreSubjectsScreened;
				return _projectSubject.EnrollmentStatus == EnrollmentStatus.Completed;
			}
		}

		public Boolean CanScreenSubject
		{
			get { return _projectSubject == null && _projectValue.AreSubjectsScreened; }
		}

		/// <summary>
		/// Requires an enrolled subject in a project without randomization. With a screening
		/// encounter, any follow-up encounter blocks it, and the effective screening status must
		/// not be Enrolled. Without one, neither a follow-up encounter nor non-encounter data may
		/// exist.
		/// </summary>
		public Boolean CanUnEnrollSubject
		{
			get
			{
				if (!IsEnrolled)
					return false;
				if (_projectValue.UseRandomization)
					return false;
				if (ProjectSubject.HasScreeningEncounter)
				{
					if (_projectSubject.HasFollowUpEncounter)
						return false;
					EnrollmentStatus currentStatus = EncounterManager.GetEffectiveScreeningEnrollmentStatus(_projectValue.ProjectId, _subjectId);
					return currentStatus != EnrollmentStatus.Enrolled;
				}
				return !_projectSubject.HasFollowUpEncounter && !_projectSubject.HasNonEncounterData;
			}
		}

		public Boolean CanUnRandomizeSubject
		{
			get
			{
				if (!IsEnrolled)
					return false;
				if (!_projectValue.UseRandomization)
					return false;
				if (ProjectSubject.HasScreeningEncounter)
				{
					if (_projectSubject.HasFollowUpEncounter)
						return false;
					EnrollmentStatus currentStatus = EncounterManager.GetEffectiveScreeningEnrollmentStatus(_projectValue.ProjectId, _subjectId);
					return currentStatus != EnrollmentStatus.Enrolled;
				}
				return !_projectSubject.HasFollowUpEncounter && !_projectSubject.HasNonEncounterData;
			}
		}

		public Boolean CanUnScreenSubject
		{
			get
			{
				return IsInScreening && !_projectSubject.HasScreeningEncounter && !_projectSubject.HasNonEncounterData;
			}
		}

		/// <summary>
		/// UNKNOWN, not NoStatus, marks a subject outside the project.
		/// </summary>
		public EnrollmentStatus EnrollmentStatus
		{
			get
			{
				if (_projectSubject == null)
					return EnrollmentStatus.UNKNOWN;
				return _projectSubject.EnrollmentStatus;
			}
		}

		public Boolean HasFollowUpEncounter
		{
			get { return (_projectSubject.HasFollowUpEncounter); }
		}

		public bool IsInProject
		{
			get { return _projectSubject != null; }
		}

		public ProjectSubject ProjectSubject
		{
			get { return _projectSubject; }
			set { _projectSubject = value; }
		}

		#endregion

		#region Facade Methods
		public void Enroll()
		{
			if (_projectSubject == null)
				CreateProjectSubject();
			_projectSubject.EnrollmentStatus = EnrollmentStatus.Enrolled;
		}

		public void Screen()
		{
			if (_projectSubject == null)
				CreateProjectSubject();
			_projectSubject.EnrollmentStatus = EnrollmentStatus.Screened;
		}

		/// <summary>
		/// Needs a project subject. Returns false once a follow-up encounter exists, when a
		/// randomized project's subject is Enrolled, or when the status is unchanged; returns true
		/// after storing a new status. Only Screened, Unsuccessful, Completed, Enrolled and
		/// Ineligible are accepted, and others such as RetainedForAE throw. Example: Screened to
		/// Ineligible without randomization stores Ineligible and returns true.
		/// </summary>
		public bool SetScreeningStatus(EnrollmentStatus status)
		{
			if (HasFollowUpEncounter)
				return false;
			if (status == EnrollmentStatus.Screened || status == EnrollmentStatus.Unsuccessful || status == EnrollmentStatus.Completed
				|| status == EnrollmentStatus.Enrolled || status == EnrollmentStatus.Ineligible)
			{
				if (_projectValue.UseRandomization  && ProjectSubject.EnrollmentStatus == EnrollmentStatus.Enrolled)
					return false;  //can't unscreen a randomized subject
				if (status != EnrollmentStatus.NoStatus && status != ProjectSubject.EnrollmentStatus)
				{
					ProjectSubject.EnrollmentStatus = status;
					return true;
				}
				return false;
			}
			throw new CodeException("Cannot set screening status to " + status);
		}

		/// <summary>
		/// Without screening, the NoStatus passed on is never stored, because the overload then
		/// deletes the project subject. With screening, a NoStatus from the lookup falls back to
		/// Screened.
		/// </summary>
		public void UnEnroll()
		{
			var effectiveStatus = EnrollmentStatus.NoStatus;
			if (_projectValue.AreSubjectsScreened)
			{
				effectiveStatus = EncounterManager.GetEffectiveScreeningEnrollmentStatus(_projectValue.ProjectId, _subjectId);
				if (effectiveStatus == EnrollmentStatus.NoStatus)
					effectiveStatus = EnrollmentStatus.Screened;
			}
			UnEnroll(effectiveStatus);
		}

		/// <summary>
		/// With screening, the subject returns to the given status, with UNKNOWN becoming Screened.
		/// Without screening, the project subject is deleted.
		/// </summary>
		public void UnEnroll(EnrollmentStatus effectiveScreeningStatus)
		{
			if (_projectValue.AreSubjectsScreened)
			{
				if (effectiveScreeningStatus == EnrollmentStatus.UNKNOWN)
					effectiveScreeningStatus = EnrollmentStatus.Screened;
				_projectSubject.EnrollmentStatus = effectiveScreeningStatus;
			}
			else
			{
				_projectSubject.Delete();
			}
		}

		public void Unscreen()
		{
			_projectSubject.Delete();
		}

		#endregion

		#region Properties

		public Boolean IsEnrolled
		{
			get { return _projectSubject != null && _projectSubject.EnrollmentStatus == EnrollmentStatus.Enrolled; }
		}

		private Boolean IsInScreening
		{
			get { return _projectSubject != null && _projectSubject.EnrollmentStatus == EnrollmentStatus.Screened; }
		}

		#endregion
		/// <summary>
		/// Null until the subject joins the project or the ProjectSubject setter supplies one.
		/// </summary>
		private ProjectSubject _projectSubject;
		private readonly ProjectValue _projectValue;
		private readonly int _subjectId;
		private readonly int _userId;

		#region Constructors

		public Enrollment(int userId, int subjectId, ProjectValue projectValue)
		{
			_userId = userId;
			_projectValue = projectValue;
			_subjectId = subjectId;
		}
		#endregion

		/// <summary>
		/// If no site grants subject management, siteId is int.MinValue and is passed on as is.
		/// CanEnrollSubject and CanRandomizeSubject refuse that case.
		/// </summary>
		private void CreateProjectSubject()
		{
			int siteId = _projectValue.GetFirstSiteForRole(UserRoleEnum.SUBJECT_MANAGEMENT);
			_projectSubject = new ProjectSubject(_userId, _subjectId, _projectValue.ProjectId, siteId, _projectValue);
		}
	}
}
