/*
 * Supplies and accepts values for built-in system variables by mapping each known variable id to a
 * property of a subject, of its enrollment's project subject, or of an encounter. The constructor
 * chosen sets the mode: a subject alone gives read-only access, while a subject with a site list
 * or with an encounter permits writes. Reads check the subject variables first and the encounter
 * variables second, and an id matched by neither throws. Writes go to subject fields when no
 * encounter was given, and only to the encounter date when one was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;


namespace CymeVik.Web.UI
{
	public class SystemVariablePanelValueProvider : IVariablePanelValueProvider
	{
		/// <summary>
		/// Set only by the constructors; when false, SetVariableValue returns without doing
		/// anything.
		/// </summary>
		private bool CanSetValues { get; set; }
		private Encounter Encounter { get; set; }
		/// <summary>
		/// Name/id pairs that turn a site name written through SetVariableValue into a site id.
		/// </summary>
		private IList<NameValue<int>> Sites { get; set; }
		private Subject Subject { get; set; }

		public SystemVariablePanelValueProvider(Subject subject)
		{
			Subject = subject;
			CanSetValues = false;
		}

		public SystemVariablePanelValueProvider(Subject subject, IList<NameValue<int>> sites)
		{
			Subject = subject;
			Sites = sites;
			CanSetValues = true;
		}

		public SystemVariablePanelValueProvider(Subject subject, Encounter encounter)
		{
			Subject = subject;
			Encounter = encounter;
			CanSetValues = true;
		}

		public string GetVariableValue(int variableId, VariableType variableType)
		{
			// With a null subject, each subject variable yields an empty string instead of being
			// read.
			if (Subject != null)
			{
				if (variableId == SystemVariableEnum.ReferenceId.IntValue)
				{
					return Subject.ReferenceId;
				}
				else if (variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
				{
					return Subject.Enrollment.ProjectSubject.ProjectSpecificId;
				}
				else if (variableId == SystemVariableEnum.SiteName.IntValue)
				{
					return Subject.Enrollment.ProjectSubject.SiteName;
				}
				else if (variableId == SystemVariableEnum.FirstName.IntValue)
				{
					return Subject.FirstName;
				}
				else if (variableId == SystemVariableEnum.MiddleInitial.IntValue)
				{
					return Subject.MiddleInitial;
				}
				else if (variableId == SystemVariableEnum.LastName.IntValue)
				{
					return Subject.LastName;
				}
				else if (variableId == SystemVariableEnum.RandomizationId.IntValue)
				{
					return Subject.Enrollment.ProjectSubject.RandomizationId;
				}
				else if (variableId == SystemVariableEnum.RewardPoints.IntValue)
				{
					// Reward points are an int and are returned as text, so 15 becomes "15".
					int intValue = Subject.Enrollment.ProjectSubject.RewardPoints;
					return intValue.ToString();
				}
				else if (variableId == SystemVariableEnum.TreatmentCode.IntValue)
				{
					// A missing treatment group yields an empty string rather than a null
					// reference error.
					if (Subject.Enrollment.ProjectSubject.TreatmentGroup != null)
					{
						return Subject.Enrollment.ProjectSubject.TreatmentGroup.TreatmentCode;
					}
					else
					{
						return "";
					}
				}
				else if (variableId == SystemVariableEnum.ScreeningDate.IntValue)
				{
					DateTime? dateTime = Subject.Enrollment.ProjectSubject.ScreeningDate;

					// ToShortDateString formats in the current thread culture, and an unset date
					// gives an empty string.
					return dateTime.HasValue ? dateTime.Value.ToShortDateString() : "";
				}
				else if (variableId == SystemVariableEnum.EnrollmentDate.IntValue)
				{
					DateTime? dateTime = Subject.Enrollment.ProjectSubject.EnrollmentDate;

					return dateTime.HasValue ? dateTime.Value.ToShortDateString() : "";
				}
			}
			else
			{
				if (variableId == SystemVariableEnum.ReferenceId.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.SiteName.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.FirstName.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.MiddleInitial.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.LastName.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.RandomizationId.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.RewardPoints.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.TreatmentCode.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.ScreeningDate.IntValue)
				{
					return "";
				}
				else if (variableId == SystemVariableEnum.EnrollmentDate.IntValue)
				{
					return "";
				}
			}

			// Reached when no subject variable matched; these ids read the encounter, which the
			// first two constructors leave null.
			if (variableId == SystemVariableEnum.EncounterDate.IntValue)
			{
				return Encounter.EncounterDate.ToShortDateString();
			}
			else if (variableId == SystemVariableEnum.IntervalName.IntValue)
			{
				return Encounter.IntervalName;
			}
			else if (variableId == SystemVariableEnum.EncounterRewardPoints.IntValue)
			{
				int intValue = Encounter.RewardPoints;
				return intValue.ToString();
			}

			// Any id outside both the subject and the encounter variables ends here.
			throw new Exception("Invalid variable id: " + variableId.ToString());
		}

		public void SetVariableValue(int variableId, string variableValue)
		{
			// Instances built from a subject alone ignore every write.
			if (!CanSetValues)
			{
				return;
			}

			// Enrollment date is never written, even in a writable mode.
			if (variableId == SystemVariableEnum.EnrollmentDate.IntValue)
			{
				return;
			}

			// Without an encounter the subject is edited; the site-list constructor leaves
			// Encounter null while still allowing writes.
			if (Encounter == null)
			{
				if (variableId == SystemVariableEnum.ReferenceId.IntValue)
				{
					Subject.ReferenceId = variableValue;
				}
				else if (variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
				{
					Subject.Enrollment.ProjectSubject.ProjectSpecificId = variableValue;
				}
				else if (variableId == SystemVariableEnum.SiteName.IntValue)
				{
					// SingleOrDefault returns null when no site matches, which is handled below,
					// and throws InvalidOperationException if two sites share the name.
					var site = Sites.SingleOrDefault(s => s.Name == variableValue);
					if (site == null)
					{
						throw new Exception("SiteName was not found: " + variableValue);
					}
					else
					{
						var siteId = site.Value;
						// The site is changed through SetSiteId together with the enrollment's
						// project roles, not by assigning a name.
						Subject.Enrollment.ProjectSubject.SetSiteId(siteId, Subject.Enrollment.ProjectRoles);
					}
				}
				else if (variableId == SystemVariableEnum.FirstName.IntValue)
				{
					Subject.FirstName = variableValue;
				}
				else if (variableId == SystemVariableEnum.MiddleInitial.IntValue)
				{
					Subject.MiddleInitial = variableValue;
				}
				else if (variableId == SystemVariableEnum.LastName.IntValue)
				{
					Subject.LastName = variableValue;
				}
				else
				{
					// Read-only ids such as RandomizationId or RewardPoints end here, and the
					// error names the variable by its code.
					var variable = SystemVariableManager.GetVariable(variableId);
					throw new Exception("You cannot set values on variable: " + variable.Code);
				}
			}
			else
			{
				if (variableId == SystemVariableEnum.EncounterDate.IntValue)
				{
					// When an encounter is present, the encounter date is the only variable that
					// can be written.
					Encounter.EncounterDate = DateUtils.Parse(variableValue);
				}
				else
				{
					var variable = SystemVariableManager.GetVariable(variableId);
					throw new Exception("You cannot set values on variable: " + variable.Code);
				}
			}
		}
	}
}
