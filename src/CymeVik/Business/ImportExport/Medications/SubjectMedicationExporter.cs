/*
 * Exports a project's subject medication records to a single-sheet Open XML workbook. Export
 * writes the header row, then WriteData loads medications, class links, subjects and subject
 * medications through service-locator services in one SqlContext. It writes a row for each subject
 * medication whose medication and subject are both found. Dates are stored as Excel serial numbers
 * and their columns are then formatted as dates, all columns are auto-fitted, and the stream is
 * rewound for the caller. The column constants are shared by the header and row writers, so each
 * value lands under its title.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CymeVik.Business.Medications;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Core.Data;
using CymeVik.Data.Core;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;

namespace CymeVik.Business.ImportExport.Medications
{
    public class SubjectMedicationExporter
    {
        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;

        /// <summary>
        /// Zero-based column indexes used by both WriteHeaderLine and WriteDataLine; changing one
        /// moves both the title and its values.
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

        public SubjectMedicationExporter(int userId, int customerId, int projectId)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
        }

        /// <summary>
        /// Auto-fit runs after the data is written so the widths reflect the values. Position is
        /// then reset to 0 so the caller can read the workbook from the start, which requires a
        /// seekable stream.
        /// </summary>
        public void Export(Stream stream)
        {
            var workbook = Factory.GetWorkbook();
            IWorksheet worksheet = workbook.Worksheets[0];

            WriteHeaderLine(worksheet);
            WriteData(_userId, _customerId, _projectId, worksheet);
            worksheet.Cells.Columns.AutoFit();
            workbook.SaveToStream(stream, FileFormat.OpenXMLWorkbook);

            stream.Position = 0;
        }

        /// <summary>
        /// All four lists are loaded inside one SqlContext, which is disposed when the method
        /// returns; the lookups on SubjectExportData are built later from these in-memory lists.
        /// Medications and class links are loaded per customer, and subjects and subject
        /// medications per project. Only the subject medication query receives the user id.
        /// </summary>
        public static SubjectExportData GetExportData(int userId, int customerId, int projectId)
        {
            var data = new SubjectExportData();

            ISubjectMedicationServices subjectMedicationService = ServiceLocator<ISubjectMedicationServices>.Instance;
            IProjectSubjectServices projectSubjectService = ServiceLocator<IProjectSubjectServices>.Instance;
            IMedicationServices medicationService = ServiceLocator<IMedicationServices>.Instance;

            using var context = new SqlContext();

            data.Medications = medicationService.GetAllForCustomer(customerId, context);
            data.MedicationClassMedications = medicationService.GetAllMedicationClassMedicationsForCustomer(customerId, context);
            data.Subjects = projectSubjectService.GetList(projectId, context);
            data.SubjectMedications = subjectMedicationService.GetSubjectMedicationsForProject(userId, projectId, context);

            return data;
        }

        /// <summary>
        /// Any exception from AdministrationRoute.FromId becomes null, and WriteDataLine then
        /// leaves the route cell empty.
        /// </summary>
        private static string GetAdministrationRoute(int id)
        {
            try
            {
                return AdministrationRoute.FromId(id).Name;
            }
            catch
            {
                // ignore, just return null
            }

            return null;
        }

        public static void WriteData(int? userId, int customerId, int projectId, IWorksheet worksheet)
        {
            // A null user id is replaced with 1 before the data is loaded.
            SubjectExportData data = GetExportData(userId ?? 1, customerId, projectId);

            // The sheet row follows the record's position in SubjectMedications, not the count of
            // rows written, so a skipped record leaves a blank row. For example, if index 2 is
            // skipped, sheet row 3 stays empty and index 3 goes to row 4.
            for (int i = 0; i < data.SubjectMedications.Count; i++)
            {
                var subjectMedication = data.SubjectMedications[i];
                if (data.MedicationDictionary.TryGetValue(subjectMedication.MedicationId, out Medication medication))
                {
                    // Indexing an ILookup with a key it lacks gives an empty sequence rather than
                    // throwing, so a medication with no classes gets an empty class cell.
                    var classes = data.MedicationClassLookup[subjectMedication.MedicationId];

                    if (data.SubjectDataDictionary.TryGetValue(subjectMedication.SubjectId, out ProjectSubject curSubject))
                    {
                        WriteDataLine(worksheet, i, curSubject.ReferenceId, curSubject.ProjectSpecificId, subjectMedication, medication, classes);
                    }
                }
            }

            // The begin and end columns hold plain numbers, and this formatting makes them display
            // as dates.
            ExcelUtils.FormatColumnAsDate(worksheet, BeginDateColumnNumber);
            ExcelUtils.FormatColumnAsDate(worksheet, EndDateColumnNumber);
        }

        /// <summary>
        /// Also names the sheet. Most titles come from SubjectImportSystemColumn names, some of
        /// them prefixed with "#", while Generic Name and Unit of Measure use literal text. Writing
        /// through IValues sets raw cell values by row and column index.
        /// </summary>
        public static void WriteHeaderLine(IWorksheet worksheet)
        {
            worksheet.Name = "SubjectMedication";
            var cells = (IValues)worksheet;
            cells.SetText(0, ReferenceIdColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.ReferenceId.FullName);
            cells.SetText(0, ProjectSpecificIdColumnNumber, "#" + Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.ProjectSpecificId.FullName);
            cells.SetText(0, TradeNameColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.TradeName.FullName);
            cells.SetText(0, GenericNameColumnNumber, "#Generic Name");
            cells.SetText(0, BeginDateColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.BeginDate.FullName);
            cells.SetText(0, EndDateColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.EndDate.FullName);
            cells.SetText(0, MedicationDoseColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.MedicationDose.FullName);
            cells.SetText(0, UnitOfMeasureColumnNumber, "#Unit of Measure");
            cells.SetText(0, TimesPerDayColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.TimesPerDay.FullName);
            cells.SetText(0, AdministrationRouteColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.AdministrationRoute.FullName);
            cells.SetText(0, IndicationColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.Indication.FullName);
            cells.SetText(0, SubjectMedicationNoteColumnNumber, Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.SubjectMedicationNote.FullName);
            cells.SetText(0, MedicationClassNameColumnNumber, "#" + Business.ImportExport.SubjectData.Import.SubjectImportSystemColumn.MedicationClassName.FullName);
        }

        /// <summary>
        /// rowNumber arrives as the zero-based index into SubjectMedications; after the shift past
        /// the header, index 0 writes to sheet row 1. Optional cells are left empty rather than
        /// written blank: project-specific id, end date, route, indication and note.
        /// </summary>
        private static void WriteDataLine(IWorksheet worksheet, int rowNumber, string referenceId, string projectSpecificId, SubjectMedication subjectMedication, Medication medication, IEnumerable<MedicationClassMedication> classes)
        {
            rowNumber++; // skip header line
            var cells = (IValues)worksheet;
            cells.SetText(rowNumber, ReferenceIdColumnNumber, referenceId);
            if (!string.IsNullOrEmpty(projectSpecificId))
            {
                cells.SetText(rowNumber, ProjectSpecificIdColumnNumber, projectSpecificId);
            }
            cells.SetText(rowNumber, TradeNameColumnNumber, medication.TradeName);
            cells.SetText(rowNumber, GenericNameColumnNumber, medication.GenericName);
            // Dates are written as Excel numeric dates so that WriteData can format the column as
            // dates; the end date is written only when present.
            var startDays = ExcelUtils.ExcelNumericDateFromDate(subjectMedication.BeginDate);
            cells.SetNumber(rowNumber, BeginDateColumnNumber, startDays);
            if (subjectMedication.EndDate is not null)
            {
                var endDays = ExcelUtils.ExcelNumericDateFromDate(subjectMedication.EndDate.Value);
                cells.SetNumber(rowNumber, EndDateColumnNumber, endDays);
            }
            cells.SetNumber(rowNumber, MedicationDoseColumnNumber, subjectMedication.Dose);
            cells.SetText(rowNumber, UnitOfMeasureColumnNumber, medication.UnitOfMeasure);
            cells.SetNumber(rowNumber, TimesPerDayColumnNumber, subjectMedication.TimesPerDay);

            if (subjectMedication.AdministrationRouteId is not null)
            {
                var route = GetAdministrationRoute(subjectMedication.AdministrationRouteId.Value);
                if (route is not null)
                {
                    cells.SetText(rowNumber, AdministrationRouteColumnNumber, route);
                }
            }

            if (subjectMedication.Indication is not null && subjectMedication.Indication.Length > 0)
            {
                cells.SetText(rowNumber, IndicationColumnNumber, subjectMedication.Indication);
            }

            if (subjectMedication.Note is not null && subjectMedication.Note.Length > 0)
            {
                cells.SetText(rowNumber, SubjectMedicationNoteColumnNumber, subjectMedication.Note);
            }

            if (classes is not null)
            {
                // Class names are joined with a bare comma, for example "Analgesic,NSAID".
                string medicationClasses = string.Join(",", classes.Select(c => c.MedicationClassName));
                cells.SetText(rowNumber, MedicationClassNameColumnNumber, medicationClasses);
            }
        }

        #region Internal data

        /// <summary>
        /// Holds the loaded lists and builds keyed views of them on first use. Each view is cached
        /// with ??=, so changes made to the lists after that are not seen.
        /// </summary>
        public class SubjectExportData
        {
            private ILookup<int, MedicationClassMedication> _medicationClassLookup;
            private IDictionary<int, Medication> _medicationDictionary;
            private IDictionary<int, ProjectSubject> _subjectDictionary;

            public IList<MedicationClassMedication> MedicationClassMedications { get; set; }
            public IList<Medication> Medications { get; set; }
            public IList<ProjectSubject> Subjects { get; set; }
            public IList<SubjectMedication> SubjectMedications { get; set; }

            /// <summary>
            /// Groups class links by medication id, so one medication can have several classes.
            /// </summary>
            public ILookup<int, MedicationClassMedication> MedicationClassLookup => _medicationClassLookup ??= MedicationClassMedications.ToLookup(c => c.MedicationId);

            /// <summary>
            /// ToDictionary throws on a duplicate key, so medication ids and subject ids must each
            /// be unique within their lists.
            /// </summary>
            public IDictionary<int, Medication> MedicationDictionary => _medicationDictionary ??= Medications.ToDictionary(m => m.MedicationId);
            public IDictionary<int, ProjectSubject> SubjectDataDictionary => _subjectDictionary ??= Subjects.ToDictionary(s => s.SubjectId);
        }

        #endregion
    }
}
