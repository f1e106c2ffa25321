/*
 * Writes a worksheet named "Randomization" that lists project subjects with their project-specific
 * id, randomization id and treatment group. WriteHeaderLine puts the captions in row 0. WriteData
 * loads subjects and treatment groups, sorts the subjects by ReferenceId and keeps only those at
 * sites where the caller holds the view-treatment role. It hands each kept subject to
 * WriteDataLine, which writes it one row below its running index. WriteData never touches row 0,
 * so the header has to be written by its own call.
 */
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear.Advanced.Cells;
using SpreadsheetGear;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Business.Randomization;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;

namespace CymeVik.Business.ImportExport.SubjectData.Export
{
	public class SubjectRandomizationExporter
	{
		/// <summary>
		/// Zero-based column indexes shared by the header and the data rows, so each caption sits
		/// above its values.
		/// </summary>
		private const int ReferenceIdColumnNumber = 0;
		private const int ProjectSpecificIdColumnNumber = 1;
		private const int RandomizationIdColumnNumber = 2;
		private const int TreatmentCodeColumnNumber = 3;
		private const int TreatmentDisplayNameColumnNumber = 4;
		private const int TreatmentNameColumnNumber = 5;

		/// <summary>
		/// Both lists are read through one SqlContext, which is disposed before the data is
		/// returned; the caller works only with the loaded lists.
		/// </summary>
		private static SubjectExportData GetExportData(int projectId)
		{			
			var data = new SubjectExportData();
			using (var sqlContext = new SqlContext())
			{
				data.TreatmentGroups = ServiceLocator<IRandomizationServices>.Instance.GetTreatmentGroups(projectId, sqlContext);
				data.ProjectSubjects = ServiceLocator<IProjectSubjectServices>.Instance.GetList(projectId, sqlContext);
			}

			return data;
		}

		/// <summary>
		/// Access is checked per site: an assignment counts only when its role, project and site
		/// all match. An empty list hides every subject.
		/// </summary>
		private static bool HasViewTreatmentAccess(int projectId, int siteId, IList<UserRoleAssignment> projectRoleAssignments)
		{
			return projectRoleAssignments.Any(a => Equals(a.Role, UserRole.ViewSubjectsTreatment) && a.ProjectId == projectId && a.SiteId == siteId);
		}

		public static void WriteData(int projectId, IList<UserRoleAssignment> projectRoleAssignments, IWorksheet worksheet)
		{
			SubjectExportData data = GetExportData(projectId);

			// OrderBy with the default string comparer compares text, not numbers, so for example
			// "S10" comes before "S2".
			var orderedSubjects = data.ProjectSubjects.OrderBy(ps => ps.ReferenceId);

			// Counts only written subjects, so skipped ones leave no blank rows: if the second of
			// three subjects is filtered out, the third lands in worksheet row 2.
			int visibleSubjectIndex = 0;
			foreach (ProjectSubject projectSubject in orderedSubjects)
			{
				if (!HasViewTreatmentAccess(projectId, projectSubject.SiteId, projectRoleAssignments))
				{
					continue;
				}

				// A subject with no TreatmentGroupId, or one whose id matches none of the loaded
				// groups, gets null and its treatment columns stay empty.
				TreatmentGroup treatment = !projectSubject.TreatmentGroupId.HasValue ? null : 
					data.TreatmentGroups.FirstOrDefault(g => g.TreatmentGroupId == projectSubject.TreatmentGroupId.Value);
				WriteDataLine(worksheet, visibleSubjectIndex, projectSubject, treatment);

				visibleSubjectIndex++;
			}
		}

		public static void WriteHeaderLine(IWorksheet worksheet)
		{
			worksheet.Name = "Randomization";
			// SpreadsheetGear's IValues interface sets cells by zero-based row and column index;
			// the cast expects the worksheet to implement it.
			IValues cells = (IValues)worksheet;
			cells.SetText(0, ReferenceIdColumnNumber, $"#{SubjectImportSystemColumn.ReferenceId.FullName}");
			cells.SetText(0, ProjectSpecificIdColumnNumber, $"#{SubjectImportSystemColumn.ProjectSpecificId.FullName}");
			cells.SetText(0, RandomizationIdColumnNumber, $"#{SubjectImportSystemColumn.RandomizationId.FullName}");
			cells.SetText(0, TreatmentCodeColumnNumber, $"#{SubjectImportSystemColumn.TreatmentCode.FullName}");
			cells.SetText(0, TreatmentDisplayNameColumnNumber, $"#{SubjectImportSystemColumn.TreatmentDisplayName.FullName}");
			cells.SetText(0, TreatmentNameColumnNumber, $"#{SubjectImportSystemColumn.TreatmentName.FullName}");
		}

		private static void WriteDataLine(IWorksheet worksheet, int rowNumber, ProjectSubject projectSubject, TreatmentGroup treatment)
		{
			// Moves past the header row, so index 0 is written to row 1.
			rowNumber++;
			IValues cells = (IValues)worksheet;
			cells.SetText(rowNumber, ReferenceIdColumnNumber, projectSubject.ReferenceId);
			// Empty optional ids leave the cell untouched instead of writing empty text.
			if (!string.IsNullOrEmpty(projectSubject.ProjectSpecificId))
			{
				cells.SetText(rowNumber, ProjectSpecificIdColumnNumber, projectSubject.ProjectSpecificId);
			}
			if (!string.IsNullOrEmpty(projectSubject.RandomizationId))
			{
				cells.SetText(rowNumber, RandomizationIdColumnNumber, projectSubject.RandomizationId);
			}

			// Without a treatment the row holds only the id columns.
			if (treatment == null)
			{
				return;
			}

			cells.SetText(rowNumber, TreatmentCodeColumnNumber, treatment.TreatmentCode);
			cells.SetText(rowNumber, TreatmentDisplayNameColumnNumber, treatment.DisplayName);
			cells.SetText(rowNumber, TreatmentNameColumnNumber, treatment.TreatmentName);
		}
	}

	public class SubjectExportData
	{
		public IList<ProjectSubject> ProjectSubjects { get; set; }
		public IList<TreatmentGroup> TreatmentGroups { get; set; }
	}
}
