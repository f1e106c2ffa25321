/*
 * Checks the SubjectMedication sheet of an import and records every problem as an error on the
 * ImportActionPlan. For each row that has a reference id, it checks that the subject is in the
 * project or on the subject sheet. It resolves the trade name through the
 * SubjectMedicationImporter, which caches lookups, then checks required fields, date order and
 * each mapped column against its variable definition. A row that passes and has a medication id
 * can also feed detailed statistics: medications that would be added to the project, and rows that
 * match records already stored. Nothing is checked when the sheet is absent or the project hides
 * medication info.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
	using DataSet = System.Data.DataSet;
	public sealed class SubjectMedicationImportValidator
	{
		/// <summary>
		/// Name of the DataSet table whose rows are read; it also appears in every error message.
		/// </summary>
		private const string SheetName = "SubjectMedication";

		private readonly DataSet _data;
		private readonly SubjectDataImportMappings _importMappings;
		private readonly SubjectMedicationImporter _medicationImporter;
		
		/// <summary>
		/// Loaded by IsMedicationInProject on first use and reused for the rest of this validator's
		/// life.
		/// </summary>
		private MedicationDataSet.MedicationDataTable _medicationTable;

		/// <summary>
		/// Built once for the type; ValidateVariableValues walks it in this order.
		/// </summary>
		private static readonly SubjectImportSystemColumn[] SubjectMedicationColumns = CreateSubjectMedicationColumnList();

		public SubjectMedicationImportValidator(DataSet data, SubjectDataImportMappings importMappings,
			SubjectMedicationImporter medicationImporter)
		{
			_data = data;
			_importMappings = importMappings;
			_medicationImporter = medicationImporter;
		}

		internal void ValidateData(ImportActionPlan actionPlan)
		{
			if (!_importMappings.HaveSubjectMedicationSheet || !_importMappings.ProjectValue.IsMedicationInfoShown)
			{
				return;
			}

			foreach (DataRow subjectMedicationRow in _data.Tables[SheetName].Rows)
			{
				// Rows that fail this check are skipped entirely; no other check runs on them.
				if (SubjectImportUtils.DoesRowHaveReferenceId(subjectMedicationRow, SheetName, actionPlan))
				{
					string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectMedicationRow);

					// A reference id unknown to the project has to belong to a new subject listed
					// on the subject sheet.
					if (!actionPlan.Cache.IsSubjectInProject(referenceId))
					{
						SubjectImportUtils.VerifyNewSubjectIsOnSubjectSheet(referenceId, SheetName, actionPlan);
					}

					// The trade name is resolved even when other fields fail, so its errors are
					// reported together with the rest.
					int? medicationId =
						_medicationImporter.ValidateTradeNameAndGetMedicationId(referenceId, subjectMedicationRow, actionPlan);

					// Uses &= rather than && so that every missing field gets its own error: if
					// BeginDate and TimesPerDay are both missing, two errors are added and
					// requiredPresent ends up false.
					bool requiredPresent = SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.BeginDate, subjectMedicationRow, actionPlan);
					requiredPresent &= SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.MedicationDose, subjectMedicationRow, actionPlan);
					requiredPresent &= SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.TimesPerDay, subjectMedicationRow, actionPlan);

					ValidateEndDateAfterBeginDate(referenceId, subjectMedicationRow, actionPlan);

					// ValidateVariableValues is the left operand, so it always runs and reports
					// its errors; statistics are gathered only when it and the required-field
					// checks all pass.
					if (ValidateVariableValues(subjectMedicationRow, referenceId, _importMappings, actionPlan) && requiredPresent)
					{
						AddToDetailedStatistics(subjectMedicationRow, referenceId, medicationId, actionPlan);
					}
				}
			}
		}

        /// <summary>
        /// Only runs when the medication resolved and PerformDetailedValidation is set. It re-reads
        /// the row's values and parses dose and times per day with double.Parse, which the caller
        /// reaches only after the required fields are present and the column values were accepted.
        /// </summary>
        private void AddToDetailedStatistics(DataRow dataRow, string referenceId, int? medicationId, ImportActionPlan actionPlan)
		{
			if (medicationId == null || !_medicationImporter.Options.PerformDetailedValidation)
			{
				return;
			}

			string administrationRoute = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.AdministrationRoute, dataRow);
			int? administrationRouteId = _medicationImporter.ConvertAdministrationRouteNameToId(administrationRoute);
			DateTime? beginDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.BeginDate, dataRow);
			DateTime? endDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.EndDate, dataRow);
			string dose = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MedicationDose, dataRow);
			double timesPerDay = double.Parse(SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TimesPerDay, dataRow));
			double medicationDose = double.Parse(dose);
			string tradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, dataRow);

			// Looks up the subject id for the reference id in the action plan's cache.
			int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);

			// A null BeginDate stops validation with an exception instead of an error message.
			if (beginDate == null)
			{
				throw new Exception("Medication without BeginDate for ReferenceId: " + referenceId);
			}

			// Records the trade name each time a row's medication is not yet on the project list,
			// so the same name can be recorded once per such row.
			if (_medicationImporter.Options.AddMedicationsToProject)
			{
				bool isMedicationAlreadyInProject = IsMedicationInProject(medicationId.Value);
				if (!isMedicationAlreadyInProject)
				{
					actionPlan.MedicationsAddedToProject.Add(tradeName);
				}
			}

			// Uses the same comparison as the importer, matching on subject, medication, dose,
			// times per day, dates and administration route.
			if (SubjectMedicationImporter.DoesMatchingRecordExistInDatabase(subjectId, medicationId.Value, medicationDose, timesPerDay, beginDate.Value, endDate,
				administrationRouteId))
			{
				actionPlan.SubjectMedicationDuplicates.Add(new ReferenceIdMedication(referenceId, tradeName));
			}
		}

		/// <summary>
		/// The project's medication table is read once per validator; later calls search the cached
		/// table by medication id.
		/// </summary>
		private bool IsMedicationInProject(int medicationId)
		{
			if (_medicationTable == null)
			{
				_medicationTable = ProjectMedicationManager.SelectListData(_medicationImporter.ProjectId);
			}

			return _medicationTable.FindByMedicationId(medicationId) != null;
		}

		/// <summary>
		/// Also used by the importer for the trade name. The error names this sheet, the column and
		/// the row's reference id; returns true when the value is present.
		/// </summary>
		internal static bool SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn column, DataRow dataRow, ImportActionPlan actionPlan)
		{
			if (SubjectImportUtils.IsColumnNull(column, dataRow))
			{
				string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, dataRow);
				actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName, column.FullName, referenceId));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds no error when either date is missing or unparsable. Equal dates pass, so only an
		/// end date strictly earlier than the begin date is reported.
		/// </summary>
		private static void ValidateEndDateAfterBeginDate(string referenceId, DataRow dataRow, ImportActionPlan actionPlan)
		{
			if (SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.BeginDate, dataRow)
				|| SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.EndDate, dataRow))
			{
				return;
			}

			string beginDate = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.BeginDate, dataRow);
			string endDate = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.EndDate, dataRow);

			if (!DateUtils.TryParse(beginDate, out DateTime beginDateValue)
				|| !DateUtils.TryParse(endDate, out DateTime endDateValue))
			{
				return;
			}

			if (endDateValue < beginDateValue)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.EndDateBeforeBegin", referenceId, SheetName));
			}
		}

		/// <summary>
		/// Fails when the name matches no known administration route, case-insensitively; the error
		/// names the column and the offending value.
		/// </summary>
		private bool ValidateAdministrationRoute(string referenceId, string value, ImportActionPlan actionPlan)
		{
			int? administrationRouteId = _medicationImporter.ConvertAdministrationRouteNameToId(value);
			if (administrationRouteId == null)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, SheetName,
					SubjectImportSystemColumn.AdministrationRoute.FullName, value, SubjectImportSystemColumn.AdministrationRoute.FullName));

				return false;
			}

			return true;
		}

		/// <summary>
		/// Checks each sheet column except ReferenceId and TradeName, which are handled elsewhere.
		/// Empty cells are skipped, and a column with no mapped variable is reported.
		/// AdministrationRoute is checked against the route list, and every other column goes to
		/// IsValueValidForVariable with the variable's pick lists and missing values. It keeps
		/// going after a failure so that all errors are reported, and returns false if any column
		/// failed.
		/// </summary>
		private bool ValidateVariableValues(DataRow dataRow, string referenceId, 
			SubjectDataImportMappings importMappings, ImportActionPlan actionPlan)
		{
			bool valid = true;
			foreach (SubjectImportSystemColumn col in SubjectMedicationColumns)
			{
				if (col == SubjectImportSystemColumn.ReferenceId
					|| col == SubjectImportSystemColumn.TradeName)
				{
					continue;
				}

				string value = SubjectImportUtils.GetValueFromColumn(col, dataRow);

				if (StringUtils.IsEmpty(value))
				{
					continue;
				}

				// The trimmed copy is used only inside this loop; other methods read the row
				// again.
				value = value.Trim();

				DataEntryVariableDefinition variable = importMappings.GetVariable(col.FullName);

				if (variable == null)
				{
					actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", col.FullName));
					valid = false;
					continue;
				}

				if (col == SubjectImportSystemColumn.AdministrationRoute)
				{
					bool valueValid = ValidateAdministrationRoute(referenceId, value, actionPlan);
					valid &= valueValid;
					continue;
				}

				List<IPickListElement> pickLists = variable.PickLists.Cast<IPickListElement>().ToList();
				List<IMissingValue> missingValues = variable.MissingValues.Cast<IMissingValue>().ToList();
				
				bool isValueValid = SubjectImportUtils.IsValueValidForVariable(variable, pickLists, missingValues, value, referenceId, SheetName, true, actionPlan);
				valid &= isValueValid;
			}
			return valid;
		}

		/// <summary>
		/// The columns that belong to the SubjectMedication sheet, in the order they are checked.
		/// </summary>
		private static SubjectImportSystemColumn[] CreateSubjectMedicationColumnList()
		{
			return new[]
			{
				SubjectImportSystemColumn.ReferenceId,
				SubjectImportSystemColumn.TradeName,
				SubjectImportSystemColumn.BeginDate,
				SubjectImportSystemColumn.EndDate,
				SubjectImportSystemColumn.MedicationDose,
				SubjectImportSystemColumn.TimesPerDay,
				SubjectImportSystemColumn.AdministrationRoute,
				SubjectImportSystemColumn.SubjectMedicationNote,
			};
		}
	}
}
