using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI
{
	/// <summary>
	/// Reads and writes the built-in system variables of a variable panel against a Subject and,
	/// optionally, an Encounter. The constructor chosen fixes the mode. With a subject only,
	/// nothing can be set; with subject and sites, subject fields including the site can be edited;
	/// with subject and encounter, only the encounter date can be edited. GetVariableValue resolves
	/// subject ids first and falls through to encounter ids. SetVariableValue picks the subject or
	/// encounter branch by whether an Encounter was given, and ids outside the handled sets raise
	/// an exception.
	/// </summary>
	public class SystemVariablePanelValueProvider : IVariablePanelValueProvider
	{
		#region Constructors

		/// <summary>
		/// Read-only mode: SetVariableValue ignores every call.
		/// </summary>
		public SystemVariablePanelValueProvider(Subject subject)
		{
			Subject = subject;
			CanSetValues = false;
		}

		/// <summary>
		/// Editing mode without an encounter; Sites is the lookup list for SiteName values.
		/// </summary>
		public SystemVariablePanelValueProvider(Subject subject, IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> sites)
		{
			Subject = subject;
			Sites = sites;
			CanSetValues = true;
		}

		/// <summary>
		/// Sites stays null here, and the SiteName branch needs Encounter to be null, so that
		/// branch is not reached in this mode.
		/// </summary>
		public SystemVariablePanelValueProvider(Subject subject, Encounter encounter)
		{
			Subject = subject;
			Encounter = encounter;
			CanSetValues = true;
		}

		#endregion Constructors

		#region Properties

		private bool CanSetValues { get; set; }

		private Encounter Encounter { get; set; }

		private IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> Sites { get; set; }

		private Subject Subject { get; set; }

		#endregion Properties

		#region Members of IVariablePanelValueProvider

		public string GetVariableValue(int variableId, VariableType variableType)
		{
			#region Subject Values

			if(Subject != null)
			{
				// Subject-backed ids return here; any other id drops through to the encounter
				// checks below.
				if(variableId == SystemVariableEnum.ReferenceId.IntValue)
				{
					return Subject.ReferenceId;
				}
				else if(variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
				{
					return Subject.Enrollment.ProjectSubject.ProjectSpecificId;
				}
				else if(variableId == SystemVariableEnum.SiteName.IntValue)
				{
					return Subject.Enrollment.ProjectSubject.SiteName;
				}
				else if(variableId == SystemVariableEnum.FirstName.IntValue)
				{
					return Subject.FirstName;
				}
				else if(variableId == SystemVariableEnum.MiddleInitial.IntValue)
				{
					return Subject.MiddleInitial;
				}
				else if(variableId == SystemVariableEnum.LastName.IntValue)
				{
					return Subject.LastName;
				}
				else if(variableId == SystemVariableEnum.RandomizationId.IntValue)
				{
					return Subject.Enrollment.ProjectSubject.RandomizationId;
				}
				else if(variableId == SystemVariableEnum.TreatmentCode.IntValue)
				{
					// A missing treatment group or date comes back as an empty string, and dates
					// use the current culture's short date format. For example, a null
					// ScreeningDate gives "".
					return Subject.Enrollment.ProjectSubject.TreatmentGroup == null ? "" : Subject.Enrollment.ProjectSubject.TreatmentGroup.TreatmentCode;
				}
				else if(variableId == SystemVariableEnum.ScreeningDate.IntValue)
				{
					return !Subject.Enrollment.ProjectSubject.ScreeningDate.HasValue ? "" : Subject.Enrollment.ProjectSubject.ScreeningDate.Value.ToShortDateString();
				}
				else if(variableId == SystemVariableEnum.EnrollmentDate.IntValue)
				{
					return !Subject.Enrollment.ProjectSubject.EnrollmentDate.HasValue ? "" : Subject.Enrollment.ProjectSubject.EnrollmentDate.Value.ToShortDateString();
				}
			}
			else if(variableId == SystemVariableEnum.ReferenceId.IntValue ||
					variableId == SystemVariableEnum.ProjectSpecificId.IntValue ||
					variableId == SystemVariableEnum.SiteName.IntValue ||
					variableId == SystemVariableEnum.FirstName.IntValue ||
					variableId == SystemVariableEnum.MiddleInitial.IntValue ||
					variableId == SystemVariableEnum.LastName.IntValue ||
					variableId == SystemVariableEnum.RandomizationId.IntValue ||
					variableId == SystemVariableEnum.TreatmentCode.IntValue ||
					variableId == SystemVariableEnum.ScreeningDate.IntValue ||
					variableId == SystemVariableEnum.EnrollmentDate.IntValue)
			{
				return "";
			}

			#endregion Subject Values

			#region Encounter Values

			// Encounter ids read Encounter directly, so they need the encounter constructor.
			if(variableId == SystemVariableEnum.EncounterDate.IntValue)
			{
				return Encounter.EncounterDate.ToShortDateString();
			}
			else if(variableId == SystemVariableEnum.IntervalName.IntValue)
			{
				return Encounter.IntervalName;
			}

			#endregion Encounter Values

			// Reached for any id outside both groups; the message carries the id.
			throw new Exception("Invalid variable id: " + variableId);
		}

		public void SetVariableValue(int variableId, string variableValue)
		{
			if(!CanSetValues)
			{
				return;
			}

			// EnrollmentDate is accepted but silently discarded in every editing mode.
			if(variableId == SystemVariableEnum.EnrollmentDate.IntValue)
			{
				return;
			}

			// With no encounter, the subject branch applies, and every id here either sets a field
			// and returns or throws.
			if(Encounter == null)
			{
				if(variableId == SystemVariableEnum.ReferenceId.IntValue)
				{
					Subject.ReferenceId = variableValue;
					return;
				}
				else if(variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
				{
					Subject.Enrollment.ProjectSubject.ProjectSpecificId = variableValue;
					return;
				}
				else if(variableId == SystemVariableEnum.SiteName.IntValue)
				{
					// Matches the site name exactly, and SingleOrDefault also throws if two sites
					// share the name. The site id is then set together with the enrollment's
					// project roles.
					var site = Sites.SingleOrDefault(s => s.SiteName == variableValue);
					if(site == null)
					{
						throw new Exception("SiteName was not found: " + variableValue);
					}
					int siteId = site.SiteId;
					Subject.Enrollment.ProjectSubject.SetSiteId(siteId, Subject.Enrollment.ProjectRoles);
					return;
				}
				else if(variableId == SystemVariableEnum.FirstName.IntValue)
				{
					Subject.FirstName = variableValue;
					return;
				}
				else if(variableId == SystemVariableEnum.MiddleInitial.IntValue)
				{
					Subject.MiddleInitial = variableValue;
					return;
				}
				else if(variableId == SystemVariableEnum.LastName.IntValue)
				{
					Subject.LastName = variableValue;
					return;
				}
				else
				{
					var variable = SystemVariableManager.GetVariable(variableId);
					throw new Exception("You cannot set values on variable: " + variable.DataExportName);
				}
			}

			#region Encounter Values

			// With an encounter, only EncounterDate can be set, parsed by DateUtils.Parse; subject
			// ids such as FirstName throw here.
			if(variableId == SystemVariableEnum.EncounterDate.IntValue)
			{
				Encounter.EncounterDate = DateUtils.Parse(variableValue);
				return;
			}
			else
			{
				var variable = SystemVariableManager.GetVariable(variableId);
				throw new Exception("You cannot set values on variable: " + variable.DataExportName);
			}

			#endregion Encounter Values
		}

		#endregion Members of IVariablePanelValueProvider
	}
}
