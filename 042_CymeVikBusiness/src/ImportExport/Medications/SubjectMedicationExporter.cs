/*
 * Builds a one-sheet Excel workbook listing every subject medication in a project. Each row holds
 * the subject's ids, the medication's names, its dates, dose, route, indication and note, plus the
 * names of all its medication classes. `Export` writes the header, then `WriteData`, which loads
 * all lookups in one database context and calls `WriteDataLine` per record. Finally it saves the
 * workbook to the caller's stream and rewinds it. The column layout comes from the shared
 * column-number constants, so the header and data rows always line up.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SpreadsheetGear;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Business.Medications;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Applications;
using CymeVik.Core.Data;
using CymeVik.Data.Core;


namespace CymeVik.Business.ImportExport.Medications
{
	public class SubjectMedicationExporter
	{
		#region Constructor

		private readonly int _customerId;
		private readonly int _projectId;
		private readonly int _userId;

		public SubjectMedicationExporter(int userId, int customerId, int projectId)
		{
			this._userId = userId;
			this._customerId = customerId;
			this._projectId = projectId;
		}
		#endregion

		#region Public Methods
		
		/// <summary>
		/// Saves in the Excel 97–2003 binary format. The stream must be writable and seekable,
		/// because its position is reset to 0 so the caller can read the file from the start.
		/// </summary>
		public void Export(Stream stream)
		{
		    IWorkbook workbook = Factory.GetWorkbook();
			IWorksheet worksheet = workbook.Worksheets[0];

		    WriteHeaderLine(worksheet);
			WriteData(_userId, _customerId, _projectId, worksheet);
			worksheet.Cells.Columns.AutoFit();
			workbook.SaveToStream(stream, FileFormat.Excel8);

			stream.Position = 0;

		}

		#endregion
		/// <summary>
		/// Loads medications, class links, subjects and subject medications in one `SqlContext` and
		/// disposes it before any cell is written. Each subject medication's row is its list index
		/// plus one. A record whose medication or subject is not found is skipped and leaves its
		/// row blank. Example: if entry 2 is skipped, sheet row 3 stays empty between rows 2 and 4.
		/// `ToDictionary` throws if two medications or subjects share an id.
		/// </summary>
		public static void WriteData(int? userId, int customerId, int projectId, IWorksheet worksheet)
		{
			var subjectServices = ServiceLocator<ISubjectServices>.Instance;
			var medicationServices = ServiceLocator<IMedicationServices>.Instance;

			Dictionary<int, SubjectSearchResult> subjects;
			ILookup<int, MedicationClassMedication> medicationClasses;
			Dictionary<int, Medication> medications;
			List<SubjectMedication> subjectMedications;

			using (var context = new SqlContext())
			{
				medications = medicationServices.GetAllForCustomer(customerId, context).ToDictionary(m => m.MedicationId);
				// A lookup groups class links by medication id. Indexing it with an id that has no
				// classes yields an empty sequence, not null.
				medicationClasses = medicationServices.GetAllMedicationClassMedicationsForCustomer(customerId, context).ToLookup(c => c.MedicationId);
				subjects = subjectServices.GetAllSubjectsInProject(projectId, context).ToDictionary(s=>s.SubjectId);
				subjectMedications = subjectServices.GetSubjectMedicationsForProject(userId, projectId, context);
			}
			
			for (int i = 0; i < subjectMedications.Count; i++)
			{
				var subjectMedication = subjectMedications[i];
				Medication medication;

				if(!medications.TryGetValue(subjectMedication.MedicationId, out medication))
					continue;

				var classes = medicationClasses[subjectMedication.MedicationId];
				SubjectSearchResult subject;
				if(subjects.TryGetValue(subjectMedication.SubjectId,out subject))
				{
					WriteDataLine(worksheet, i, subject.ReferenceId, subject.ProjectSpecificId,subjectMedication,medication,classes);
				}
			}
			// Date cells hold Excel serial numbers, so both date columns are given a date format
			// after all rows are written.
			ExcelUtils.FormatColumnAsDate(worksheet,BeginDateColumnNumber);
			ExcelUtils.FormatColumnAsDate(worksheet,EndDateColumnNumber);
			}

		#region Write Header & Lines
		/// <summary>
		/// Names the sheet and fills row 0 with the column labels. The project-specific id, generic
		/// name, unit of measure and class name labels are written with a leading "#".
		/// </summary>
		public static void WriteHeaderLine(IWorksheet worksheet)
		{
			worksheet.Name = "SubjectMedication";

		    SpreadsheetGear.Advanced.Cells.IValues values = (SpreadsheetGear.Advanced.Cells.IValues)worksheet;
			values.SetText(0, ReferenceIdColumnNumber, SubjectImportSystemColumn.ReferenceId.FullName);
			values.SetText(0, ProjectSpecificIdColumnNumber, "#" + SubjectImportSystemColumn.ProjectSpecificId.FullName);
			values.SetText(0, TradeNameColumnNumber,SubjectImportSystemColumn.TradeName.FullName);
			values.SetText(0, GenericNameColumnNumber, "#Generic Name");
			values.SetText(0, BeginDateColumnNumber, SubjectImportSystemColumn.BeginDate.FullName);
			values.SetText(0, EndDateColumnNumber, SubjectImportSystemColumn.EndDate.FullName);
			values.SetText(0, MedicationDoseColumnNumber, SubjectImportSystemColumn.MedicationDose.FullName);
			values.SetText(0, UnitOfMeasureColumnNumber, "#Unit of Measure");
			values.SetText(0, TimesPerDayColumnNumber, SubjectImportSystemColumn.TimesPerDay.FullName);
			values.SetText(0, AdministrationRouteColumnNumber, SubjectImportSystemColumn.AdministrationRoute.FullName);
			values.SetText(0, IndicationColumnNumber, SubjectImportSystemColumn.Indication.FullName);
			values.SetText(0, SubjectMedicationNoteColumnNumber, SubjectImportSystemColumn.SubjectMedicationNote.FullName);
			values.SetText(0, MedicationClassNameColumnNumber, "#" + SubjectImportSystemColumn.MedicationClassName.FullName);
		}

		/// <summary>
		/// Writes one subject medication into sheet row `rowNumber + 1`, so list index 0 lands on
		/// row 1 beneath the header. Cells for a missing project-specific id, end date, unknown
		/// route, indication or note are left empty. Begin date, dose and times per day are always
		/// written.
		/// </summary>
		private static void WriteDataLine(IWorksheet worksheet, int rowNumber, string referenceId, string projectSpecificId, SubjectMedication subjectMedication, Medication medication , IEnumerable<MedicationClassMedication> classes)
		{
		    SpreadsheetGear.Advanced.Cells.IValues values = (SpreadsheetGear.Advanced.Cells.IValues)worksheet;


			values.SetText(++rowNumber, ReferenceIdColumnNumber, referenceId);
			if (!string.IsNullOrEmpty(projectSpecificId))
			{
				values.SetText(rowNumber,ProjectSpecificIdColumnNumber, projectSpecificId);
			}
			values.SetText(rowNumber, TradeNameColumnNumber, medication.TradeName);
			values.SetText(rowNumber, GenericNameColumnNumber, medication.GenericName);
			var beginDate = ExcelUtils.ExcelNumericDateFromDate(subjectMedication.BeginDate);
			values.SetNumber(rowNumber,BeginDateColumnNumber, beginDate);
			if (subjectMedication.EndDate.HasValue)
			{
				var endDate = ExcelUtils.ExcelNumericDateFromDate(subjectMedication.EndDate.Value);
				values.SetNumber(rowNumber,EndDateColumnNumber, endDate);
			}
			values.SetNumber(rowNumber, MedicationDoseColumnNumber, subjectMedication.Dose);
			values.SetText(rowNumber, UnitOfMeasureColumnNumber, medication.UnitOfMeasure);
			values.SetNumber(rowNumber, TimesPerDayColumnNumber,subjectMedication.TimesPerDay);
			if (subjectMedication.AdministrationRouteId != null)
			{
				string route;
				// Only route ids present in the resource list get a name; any other id leaves the
				// cell blank.
				if (AdministrationRoutes.TryGetValue(subjectMedication.AdministrationRouteId.Value, out route))
				{					
					values.SetText(rowNumber, AdministrationRouteColumnNumber, route);
				}
			}
			if (!string.IsNullOrEmpty(subjectMedication.Indication))
			{
				values.SetText(rowNumber, IndicationColumnNumber, subjectMedication.Indication);
			}
			if (!string.IsNullOrEmpty(subjectMedication.Note))
			{
				values.SetText(rowNumber, SubjectMedicationNoteColumnNumber, subjectMedication.Note);
			}
			
			//comma separated string containing the names of all classes this medication belongs to.
			if (classes != null)
			{
				var classNames = classes.Select(c => c.MedicationClassName);
				// Names are joined with a bare comma, e.g. "Statin,Analgesic". A medication with
				// no classes gets an empty string.
				var classNamesString = string.Join(",", classNames);

				values.SetText(rowNumber,MedicationClassNameColumnNumber,classNamesString);
			}

		}
		#endregion

		#region Constants

		/// <summary>
		/// Zero-based sheet column indices shared by the header and data writers; changing one
		/// moves both the label and its values.
		/// </summary>
		private const int ReferenceIdColumnNumber = 0;
		private const int ProjectSpecificIdColumnNumber = 1;
		private const int TradeNameColumnNumber = 2;
		private const int GenericNameColumnNumber = 3;
		private const int BeginDateColumnNumber = 4;
		private const int EndDateColumnNumber = 5;
		private const int MedicationDoseColumnNumber = 6;
		private const int UnitOfMeasureColumnNumber = 7;
		private const int TimesPerDayColumnNumber = 8;
		private const int AdministrationRouteColumnNumber = 9;
		private const int IndicationColumnNumber = 10;
		private const int SubjectMedicationNoteColumnNumber = 11;
		private const int MedicationClassNameColumnNumber = 12;

		#endregion

		#region Administration Route Lookups
		/// <summary>
		/// Route names keyed by id, loaded once from the resource provider when the class is first
		/// used and shared by every export.
		/// </summary>
		private static readonly IDictionary<int, string> AdministrationRoutes = ResourceContext.ResourceProvider.GetList<int>(ResourceType.BaseClassification, "AdministrationRoute");
		#endregion
	}
}
