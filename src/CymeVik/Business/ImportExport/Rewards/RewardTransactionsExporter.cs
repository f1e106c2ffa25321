/*
 * Writes a project's reward transactions into a new single-sheet workbook that is saved to the
 * caller's stream. Export runs the steps in order. The header goes to row 0, then subjects and
 * transactions are loaded and written one row per transaction, and only then are the columns
 * auto-fitted and the workbook saved. Each transaction finds its subject through a dictionary
 * keyed by SubjectId, which supplies the two subject identifier columns.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Business.Rewards;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Core.Data;

namespace CymeVik.Business.ImportExport.Rewards
{
    public class RewardTransactionsExporter
    {
        private readonly int _projectId;
        /// <summary>
        /// Zero-based column indexes shared by the header row and every data row.
        /// </summary>
        private const int ReferenceIdColumnNumber = 0;
        private const int ProjectSpecificIdColumnNumber = 1;
        private const int IntervalNameColumnNumber = 2;
        private const int VariableGroupNameColumnNumber = 3;
        private const int TransactionDateColumnNumber = 4;
        private const int AmountColumnNumber = 5;
        private const int OriginalAmountColumnNumber = 6;
        private const int TypeColumnNumber = 7;
        private const int ReasonColumnNumber = 8;

        public RewardTransactionsExporter(int projectId)
        {
            _projectId = projectId;
        }

        public void Export(Stream stream)
        {
            var workbook = Factory.GetWorkbook();
            var worksheet = workbook.Worksheets[0];
            WriteHeaderLine(worksheet);
            WriteData(_projectId, worksheet);
            worksheet.Cells.Columns.AutoFit();
            // Saved as macro-enabled OpenXML. The stream must allow seeking, because it is rewound
            // afterwards so the caller reads from the start.
            workbook.SaveToStream(stream, FileFormat.OpenXMLWorkbookMacroEnabled);
            stream.Position = 0;
        }

        private static RewardTransactionExportData GetExportData(int projectId)
        {
            var data = new RewardTransactionExportData();

            // Both lists are read through one SQL context, which is disposed before the data is
            // returned.
            using (var context = new CymeVik.Data.Core.SqlContext())
            {
                data.Subjects = ServiceLocator<IProjectSubjectServices>.Instance.GetList(projectId, context);
                data.Transactions = ServiceLocator<IRewardTransactionServices>.Instance.GetProjectList(projectId, context);
            }

            return data;
        }

        public static void WriteData(int projectId, IWorksheet worksheet)
        {
            var data = GetExportData(projectId);
            // Transaction x goes to sheet row x + 1. A transaction with no matching subject is
            // skipped, and its row stays empty because later rows keep their own index.
            for (var x = 0; x < data.Transactions.Count; x++)
            {
                var transaction = data.Transactions[x];
                // The first lookup builds the dictionary, and ToDictionary throws if two subjects
                // share a SubjectId.
                if (data.SubjectDataDictionary.TryGetValue(transaction.SubjectId, out var subject))
                {
                    WriteDataLine(worksheet, x, subject.ReferenceId, subject.ProjectSpecificId, transaction);
                }
            }

            // Runs once after all rows are written, on the column that holds the numeric dates.
            ExcelUtils.FormatColumnAsDate(worksheet, TransactionDateColumnNumber);
        }

        public static void WriteHeaderLine(IWorksheet worksheet)
        {
            worksheet.Name = "Reward Transactions";
            var values = (IValues)worksheet;
            values.SetText(0, ReferenceIdColumnNumber, SubjectImportSystemColumn.ReferenceId.FullName);
            values.SetText(0, ProjectSpecificIdColumnNumber, SubjectImportSystemColumn.ProjectSpecificId.FullName);
            values.SetText(0, IntervalNameColumnNumber, "Interval Name");
            values.SetText(0, VariableGroupNameColumnNumber, "Variable Group Name");
            values.SetText(0, TransactionDateColumnNumber, "Transaction Date");
            values.SetText(0, AmountColumnNumber, "Amount");
            values.SetText(0, OriginalAmountColumnNumber, "Original Amount");
            values.SetText(0, TypeColumnNumber, "Type");
            values.SetText(0, ReasonColumnNumber, "Reason");
        }

        private static void WriteDataLine(IWorksheet worksheet, int rowNumber, string referenceId, string projectSpecificId, RewardTransaction transaction)
        {
            // Skips the header, so transaction index 0 is written to row 1.
            rowNumber++;
            var values = (IValues)worksheet;
            values.SetText(rowNumber, ReferenceIdColumnNumber, referenceId);
            // Reference ID is always written, but these optional text cells stay blank when their
            // value is null or empty.
            if (!string.IsNullOrEmpty(projectSpecificId)) { values.SetText(rowNumber, ProjectSpecificIdColumnNumber, projectSpecificId); }
            if (!string.IsNullOrEmpty(transaction.IntervalName)) { values.SetText(rowNumber, IntervalNameColumnNumber, transaction.IntervalName); }
            if (!string.IsNullOrEmpty(transaction.VariableGroupName)) { values.SetText(rowNumber, VariableGroupNameColumnNumber, transaction.VariableGroupName); }
            // The date is stored as an Excel numeric date, not as text.
            var actionDateExcel = ExcelUtils.ExcelNumericDateFromDate(transaction.ActionDate);
            values.SetNumber(rowNumber, TransactionDateColumnNumber, actionDateExcel);
            // SetNumber takes a double, hence the cast. Original Amount is written only when it
            // has a value.
            values.SetNumber(rowNumber, AmountColumnNumber, (double)transaction.Amount);
            if (transaction.OriginalAmount.HasValue) { values.SetNumber(rowNumber, OriginalAmountColumnNumber, (double)transaction.OriginalAmount.Value); }
            values.SetText(rowNumber, TypeColumnNumber, transaction.Type.ToString());
            if (!string.IsNullOrEmpty(transaction.Reason)) { values.SetText(rowNumber, ReasonColumnNumber, transaction.Reason); }
        }

        /// <summary>
        /// Holds the loaded lists and builds the SubjectId lookup once, on first read, then reuses
        /// it. Subjects must be set before that first read.
        /// </summary>
        private sealed class RewardTransactionExportData
        {
            private IDictionary<int, ProjectSubject> _subjectDictionary;

            public IList<ProjectSubject> Subjects { get; set; }
            public IList<RewardTransaction> Transactions { get; set; }

            public IDictionary<int, ProjectSubject> SubjectDataDictionary => _subjectDictionary ?? (_subjectDictionary = Subjects.ToDictionary(s => s.SubjectId));
        }
    }
}
