using System;
using System.Data;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Imports.SubjectData
{
	using DataSet = System.Data.DataSet;
	/// <summary>
	/// Validates the medication sheet independently of the per-sheet importer, so the trade-name
	/// lookup works whether or not an action plan supplied the importer.
	/// </summary>
	public sealed class SubjectMedicationImportValidator
	{
		private const string SheetName = "SubjectMedication";

		private readonly DataSet _data;
		private readonly SubjectDataImportMappings _importMappings;
		private readonly SubjectMedicationImporter _medicationImporter;

		private MedicationDataSet.MedicationDataTable _medicationTable;

		private static readonly SubjectImportSystemColumn[] SubjectMedicationColumns = CreateSubjectMedicationColumnList();

		#region constructor

		/// <remarks>
		/// Each sheet has a corresponding data importer that is normally created when the
		/// ImportActionPlan for the subject data import is created. This is because the
		/// data importer needs ImportActionPlan information for validation and for
		/// resolving PKs that already exist. However, for the Medication sheet, an extra
		/// validation step is performed to determine whether or not the Medication imported
		/// does already exist in the database. Because of this, the actual corresponding data
		/// importer for this sheet needs to be guaranteed to exist regardless of whether or
		/// not an ImportActionPlan exists. Therefore, this validator was introduced to perform
		/// all the validation.
		/// </remarks>
		public SubjectMedicationImportValidator(DataSet data,
			SubjectDataImportMappings importMappings, SubjectMedicationImporter medicationImporter)
		{
			_data = data;
			_importMappings = importMappings;
			_medicationImporter = medicationImporter;
		}

		#endregion constructor

		#region internal methods

		internal void ValidateData(ImportActionPlan actionPlan)
		{
			// With no medication sheet, or with medication info hidden for the project, the whole
			// sheet is skipped and no errors are added.
			if (!_importMappings.HaveSubjectMedicationSheet
				|| !_importMappings.ProjectValue.IsMedicationInfoShown)
			{
				return;
			}

			DataTable table = _data.Tables[SheetName];

			foreach (DataRow dataRow in table.Rows)
			{
				// Rows without a reference id are left to SubjectImportUtils and get none of the
				// checks below.
				if (SubjectImportUtils.DoesRowHaveReferenceId(dataRow, SheetName, actionPlan))
				{
					string referenceId = SubjectImportUtils.GetValueFromColumn(
						SubjectImportSystemColumn.ReferenceId, dataRow);

					// a subject that is not yet in the project must be present on the subject sheet
					if (!actionPlan.Cache.IsSubjectInProject(referenceId))
					{
						actionPlan.Cache.VerifyNewSubjectIsOnSubjectSheet(referenceId, SheetName, actionPlan);
					}

					int? medicationId = _medicationImporter.ValidateTradeNameAndGetMedicationId(
						referenceId, dataRow, actionPlan);

					bool hasRequiredFields = SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.BeginDate, dataRow, actionPlan);
					hasRequiredFields &= SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.MedicationDose, dataRow, actionPlan);
					hasRequiredFields &= SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.TimesPerDay, dataRow, actionPlan);
					ValidateEndDateAfterBeginDate(referenceId, dataRow, actionPlan);

					// Only rows whose required fields are present and whose values all validate feed the duplicate and
					// new-medication statistics. Required-field and date-order errors are still
					// recorded either way.
					bool isValid = ValidateVariableValues(dataRow, referenceId, _importMappings, actionPlan);
					if (isValid && hasRequiredFields)
					{
						AddToDetailedStatistics(dataRow, referenceId, medicationId, actionPlan);
					}
				}
			}
		}
		#endregion internal

		#region private methods

		private void AddToDetailedStatistics(DataRow dataRow, string referenceId,
			int? medicationId, ImportActionPlan actionPlan)
		{
			// A null medicationId means the trade name did not resolve, so there is nothing to
			// look up. Detailed statistics also need database queries, so they run only when
			// detailed validation is enabled.
			if (medicationId == null || !_medicationImporter.Options.PerformDetailedValidation)
			{
				return;
			}

			// get all the values for the query
			string administrationRouteName = SubjectImportUtils.GetValueFromColumn(
				SubjectImportSystemColumn.AdministrationRoute, dataRow);
			int? administrationRouteId =
				_medicationImporter.ConvertAdministrationRouteNameToId(administrationRouteName);
			// .Value assumes BeginDate parsed to a date. Begin date is required, and a missing one
			// records an error and keeps the caller from making this call.
			DateTime beginDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.BeginDate,
				dataRow).Value;
			DateTime? endDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.EndDate,
				dataRow);
			string timesPerDayString = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TimesPerDay,
				dataRow);
			// Int32.Parse and Double.Parse are reached only after ValidateVariableValues reported
			// the row valid, and that check covers TimesPerDay and MedicationDose only when they
			// are non-blank. A blank required field adds an error and keeps the caller from
			// making this call, so a blank value does not reach these parses.
			int timesPerDay = Int32.Parse(timesPerDayString);
			string medicationDoseString = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MedicationDose,
				dataRow);
			double medicationDose = Double.Parse(medicationDoseString);
			string medicationName = SubjectImportUtils.GetValueFromColumn(
				SubjectImportSystemColumn.TradeName, dataRow);

			int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);

			// A medication is listed by trade name at most once per action plan, even when many
			// rows name it. It is listed only when the importer option allows adding medications
			// and the project does not already hold the id.
			if (_medicationImporter.Options.AddMedicationsToProject
				&& !IsMedicationInProject(medicationId.Value)
				&& !actionPlan.MedicationsAddedToProject.Contains(medicationName))
			{
				actionPlan.MedicationsAddedToProject.Add(medicationName);
			}

			// Duplicates are matched against the database on subject, medication, dose, times per
			// day, both dates and route. A row identical to another row in the same sheet is not
			// caught here.
			bool hasDuplicates = SubjectMedicationImporter.DoesMatchingRecordExistInDatabase(subjectId,
				medicationId.Value, medicationDose, timesPerDay,
				beginDate, endDate, administrationRouteId);

			if (hasDuplicates)
			{
				actionPlan.SubjectMedicationDuplicates.Add(new ReferenceIdMedication(referenceId, medicationName));
			}
		}

		private bool IsMedicationInProject(int medicationId)
		{
			if (_medicationTable == null)
			{
				// The project medication list is loaded lazily on first use and cached for the
				// life of this validator. Medications added to the project after that point are
				// not seen.
				_medicationTable = ProjectsNS.ProjectMedicationManager.SelectListData(_medicationImporter.ProjectId);
			}

			return !(_medicationTable.FindByMedicationId(medicationId) == null);
		}

		/// <summary>
		/// Adds an error to the action plan when the required column in the data row is blank.
		/// </summary>
		/// <remarks>
		/// Returns false if the value for the column in the spreadsheet row is blank.
		/// </remarks>
		internal static bool SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn column,
			DataRow dataRow, ImportActionPlan actionPlan)
		{
			if (SubjectImportUtils.IsColumnNull(column, dataRow))
			{
				string referenceId = SubjectImportUtils.GetValueFromColumn(
					SubjectImportSystemColumn.ReferenceId, dataRow);

				actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName,
					column.FullName, referenceId));
				return false;
			}
			return true;
		}

		private static void ValidateEndDateAfterBeginDate(string referenceId, DataRow dataRow,
			ImportActionPlan actionPlan)
		{
			// Ordering is checked only when both dates are present and parse. Missing or
			// unparsable dates are reported elsewhere, so they are not reported twice.
			if (SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.BeginDate, dataRow)
				|| SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.EndDate, dataRow))
			{
				return;
			}

			string beginDateString = SubjectImportUtils.GetValueFromColumn(
				SubjectImportSystemColumn.BeginDate, dataRow);
			string endDateString = SubjectImportUtils.GetValueFromColumn(
				SubjectImportSystemColumn.EndDate, dataRow);

			DateTime beginDate;
			DateTime endDate;

			if (!DateUtils.TryParse(beginDateString, out beginDate)
			    || !DateUtils.TryParse(endDateString, out endDate))
			{
				return;
			}

			// Equal dates pass; only an end strictly earlier than the begin is an error.
			if (endDate < beginDate)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.EndDateBeforeBegin",
					referenceId, SheetName));
			}
		}

		private bool ValidateAdministrationRoute(string referenceId, string value,
			ImportActionPlan actionPlan)
		{
			int? routeId = _medicationImporter.ConvertAdministrationRouteNameToId(value);
			if (routeId == null)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType",
					referenceId, SheetName, SubjectImportSystemColumn.AdministrationRoute.FullName,
				                                          value, SubjectImportSystemColumn.AdministrationRoute.FullName));
				return false;
			}
			return true;
		}

		private static bool ValidateTimesPerDay(string referenceId, string value, ImportActionPlan actionPlan)
		{
			int dummy;
			if (!Int32.TryParse(value, out dummy))
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType",
					referenceId, SheetName, SubjectImportSystemColumn.TimesPerDay.FullName,
				                                          value, "integer"));
				return false;
			}
			return true;
		}

		private bool ValidateVariableValues(DataRow dataRow, string referenceId,
			SubjectDataImportMappings importMappings, ImportActionPlan actionPlan)
		{
			bool isValid = true;
			foreach (SubjectImportSystemColumn column in SubjectMedicationColumns)
			{
				// ReferenceId and TradeName are validated by the caller, so they are skipped here.
				if (column == SubjectImportSystemColumn.ReferenceId
					|| column == SubjectImportSystemColumn.TradeName)
				{
					continue;
				}

				string columnValue = SubjectImportUtils.GetValueFromColumn(column, dataRow);

				bool isValueSpecified = !StringUtils.IsEmpty(columnValue);
				if (isValueSpecified)
				{
					columnValue = columnValue.Trim();
					var variable = importMappings.GetVariable(column.FullName);
					if (variable == null)
					{
						actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", column.FullName));
						isValid = false;
					}
					else if (column == SubjectImportSystemColumn.TimesPerDay)
					{
						bool timesPerDayIsValid = ValidateTimesPerDay(referenceId, columnValue, actionPlan);
						// Keeps isValid false once any column fails, but still runs every column's
						// check so that all errors get reported.
						isValid = isValid ? timesPerDayIsValid : false;
					}
					else if (column == SubjectImportSystemColumn.AdministrationRoute)
					{
						bool administratationRouteIsValid = ValidateAdministrationRoute(referenceId, columnValue, actionPlan);
						isValid = isValid ? administratationRouteIsValid : false;
					}
					else
					{
						bool isValidForColumn = SubjectImportUtils.IsValueValidForVariable(variable, columnValue, referenceId,
							SheetName, actionPlan);
						isValid = isValid ? isValidForColumn : false;
					}
				}
			}
			return isValid;
		}

		private static SubjectImportSystemColumn[] CreateSubjectMedicationColumnList()
		{
			return new SubjectImportSystemColumn[]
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
		#endregion private
	}
}
