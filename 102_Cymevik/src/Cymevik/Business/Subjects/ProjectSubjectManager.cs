/*
 * Static entry points for a subject's place in a project: randomizing, un-randomizing, removal and
 * lookups, mostly passed straight to ProjectSubjectDAO and RandomizationFacade. RandomizeSubject
 * loads the project's randomization configuration, picks a randomizer by method and draws a
 * treatment group. It then builds the treatment code from the configured format and sends the
 * updated ProjectSubject, with any permuted block data, to the facade. UnRandomizeSubject clears
 * the treatment fields, un-enrolls the subject through Enrollment and saves the change the same
 * way.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Text.RegularExpressions;

using CymeVik.Business.Projects;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Randomizers.Impl;
using CymeVik.Business.Sites;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Subjects
{
	/// <summary>
	/// Manager class for DB interaction related to Subject.
	/// </summary>
	public sealed class ProjectSubjectManager
	{
		private ProjectSubjectManager() {}

		public static bool DoesProjectSpecificIdExist(int projectId, string projectSpecificId)
		{
			// An id that StringUtils.IsEmpty rejects returns false without a DAO call.
			if(StringUtils.IsEmpty(projectSpecificId))
			{
				return false;
			}

			return ProjectSubjectDAO.DoesProjectSpecificIdExist(projectId, projectSpecificId);
		}

		public static void RandomizeSubject(int userId, Subject subject, int siteId, ProjectValue projectValue)
		{
			// get the selected subject id in the Project Subject list
			int targetSubjectId = subject.SubjectId.Value;

			// fetch the randomization configuration
			RandomizationConfiguration config = RandomizationManager.SelectData(userId, projectValue.ProjectId);

			// fetch the permuted block data
			Randomizer randomizer;
			// Stays null for Simple randomization; only the permuted block path fills it, and it
			// is passed to the facade either way.
			PermutedBlockData perBlock = null;

			// choose the randomizer to use
			switch(config.RandomizationMethod)
			{
				case RandomizationMethod.Simple:
					randomizer = new SimpleRandomizer(config);
					break;
				case RandomizationMethod.PermutedBlock:
					perBlock = RandomizationManager.SelectDataForPermutedBlock(config.ProjectId, targetSubjectId, siteId, config.IsSiteSpecific);
					randomizer = new PermutedBlockRandomizer(config, perBlock);
					break;
				default:
					throw new ApplicationException("Unknown randomization type: " + config.RandomizationMethod);
			}

			// get the treatment group
			ITreatmentGroup treatmentGroup = randomizer.Randomize();

			// build the treatment code using the project format
			string subjectTreatmentCode = config.TreatmentCodeFormat;
			if (StringUtils.IsEmpty(config.TreatmentCodeFormat))
			{
				subjectTreatmentCode = "TC-{SiteCode}-{Seq:0000}";
			}

			// Replace the {SiteCode} value first
			Site site = SiteManager.SelectData(userId, siteId);
			subjectTreatmentCode = StringUtils.ReplaceCaseInsensitive(subjectTreatmentCode, "{SiteCode}", site.SiteCode);

			// look for any formatting and add the .Net string format character
			Regex reg = new Regex("{(?<1>[^{;]*?):(?<2>[^{;]*?)}", RegexOptions.IgnoreCase);
			// Each {name:format} placeholder becomes {0:format}, so string.Format below fills it
			// with the sequence; placeholders without a colon are left alone. For example, with
			// the default format, site code S1 and RandomizationSequence 41: TC-S1-{Seq:0000}
			// becomes TC-S1-{0:0000}, then TC-S1-0042.
			subjectTreatmentCode = reg.Replace(subjectTreatmentCode, "{0:$2}");

			// Set the sequence
			subjectTreatmentCode = string.Format(subjectTreatmentCode, config.RandomizationSequence + 1);

			ProjectSubject projSubj = SelectProjectSubject(userId, projectValue.ProjectId, targetSubjectId);
			// A subject without exactly one ProjectSubject row gets a new ProjectSubject for this
			// project and site.
			if (projSubj == null) { projSubj = new ProjectSubject(userId, targetSubjectId, projectValue.ProjectId, siteId, projectValue); }
			projSubj.TreatmentGroup = treatmentGroup;
			projSubj.SubjectTreatmentCode = subjectTreatmentCode;
			projSubj.EnrollmentStatus = EnrollmentStatus.Randomized;
			projSubj.SetSiteId(siteId, projectValue);

			// The first Randomization row's LastUpdateDate goes to the facade with the update, so
			// the configuration needs at least one Randomization row or the indexer throws.
			DateTime lastUpdateDate = config.DataSet.Randomization[0].LastUpdateDate;
			RandomizationFacade.RandomizeSubjectUpdate(userId, perBlock, projSubj, lastUpdateDate);
		}

		public static void RemoveFromProject(int projectId, int subjectId)
		{
			ProjectSubjectDAO.RemoveFromProject(projectId, subjectId);
		}

		public static void UnRandomizeSubject(int userId, int subjectId, int siteId, ProjectValue projectValue)
		{
			// fetch the selected project subject row
			ProjectSubject projSubj = SelectProjectSubject(userId, projectValue.ProjectId, subjectId);
			projSubj.TreatmentGroup = null;
			projSubj.SubjectTreatmentCode = null;

			// update the ProjectSubject and re-assign any previous MSR
			Enrollment enrollment = new Enrollment(userId, subjectId, projectValue);
			// UnEnroll works on the same ProjectSubject whose treatment fields were just cleared,
			// and the facade call below saves that object.
			enrollment.ProjectSubject = projSubj;
			enrollment.UnEnroll();

			// now update the entities to the data tier
			RandomizationConfiguration config = RandomizationManager.SelectData(userId, projectValue.ProjectId);
			DateTime lastUpdateDate = config.DataSet.Randomization[0].LastUpdateDate;
			RandomizationFacade.UnRandomizeSubjectUpdate(userId, projectValue.ProjectId, subjectId, projSubj, lastUpdateDate);
		}


		public static void UpdateData(ProjectSubjectDataSet dataSet)
		{
			ProjectSubjectDAO.UpdateData(dataSet);
		}

		public static void UpgradeProjectSubject(int projectId, int subjectId)
		{
			ProjectSubjectDAO.UpgradeProjectSubject(projectId, subjectId);
		}


		private static ProjectSubject SelectProjectSubject(int userId, int projectId, int subjectId)
		{
			ProjectSubjectDataSet dataSet = ProjectSubjectDAO.SelectData(projectId, subjectId);
			// Returns null unless exactly one row comes back, so zero rows and duplicate rows are
			// treated alike.
			if (dataSet == null || dataSet.ProjectSubject.Count != 1) { return null; }
			return new ProjectSubject(userId, dataSet);
		}
	}
}
