/*
 * Imports rows of the SubjectMedication sheet as subject medication records and can also add each
 * medication it uses to the project's medication list. ValidateData hands the checking to
 * SubjectMedicationImportValidator, which calls back into this class for trade-name and route
 * lookups. Import then inserts one record per row and skips rows matching stored records unless
 * duplicates are allowed. The ids of inserted records and added medications are kept so that
 * RollbackImport can undo them, and Reset clears them at the start of each Import. Trade-name and
 * route lookups are cached per instance and shared by validation and import.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
	using DataSet = System.Data.DataSet;
	public sealed class SubjectMedicationImporter
	{
		internal const string SheetName = "SubjectMedication";	

		private readonly string _changeReason;
        private readonly int _customerId;
        private readonly DataSet _data;
		private readonly SubjectDataImportMappings _importMappings;
		private readonly int _userId;
		private IDictionary<string, int> _administrationRoutes;

		/// <summary>
		/// Medication ids that this instance put on the project list since the last Reset;
		/// RollbackImport removes them.
		/// </summary>
		private readonly IList<int> _medicationsAddedToProject = new List<int>();
        /// <summary>
        /// Ids of subject medication records inserted since the last Reset; RollbackImport deletes
        /// them.
        /// </summary>
        public IList<int> SubjectMedicationsAdded { get; } = new List<int>();
		internal SubjectDataImportOptions Options { get; }
		internal int ProjectId { get; }
		/// <summary>
		/// Case-insensitive by default, so "Aspirin" and "aspirin" share one entry. A lookup that
		/// found nothing is stored as null, so the database is asked only once per name.
		/// </summary>
		internal IDictionary<string, int?> TradeNameToMedicationId { get; } = new Dictionary<string, int?>(StringComparer.OrdinalIgnoreCase);

		internal SubjectMedicationImporter(int userId, int customerId, int projectId, SubjectDataImportMappings importMappings,
			DataSet data, string changeReason, SubjectDataImportOptions options)
		{
            _changeReason = changeReason;
            _customerId = customerId;
            _data = data;
			_importMappings = importMappings;
			ProjectId = projectId;
			Options = options;
			_userId = userId;
		}

		/// <summary>
		/// Uses a dictionary supplied by the caller in place of the default one, so lookups are
		/// shared with the caller. That dictionary's comparer then decides how letter case is
		/// matched.
		/// </summary>
		internal SubjectMedicationImporter(int userId, int customerId, int projectId, SubjectDataImportMappings importMappings, DataSet data, 
			SubjectDataImportOptions options, string changeReason, IDictionary<string, int?> tradeNameToMedicationId) :
			this(userId, customerId, projectId, importMappings, data, changeReason, options)
		{
			TradeNameToMedicationId = tradeNameToMedicationId;
		}

        /// <summary>
        /// Undoes only what this instance recorded since the last Reset. Medications are removed
        /// from one loaded project table, which is then saved with a single UpdateData. After that,
        /// each inserted record is deleted with the import's change reason.
        /// </summary>
        internal void RollbackImport()
		{
            if (Options.AddMedicationsToProject)
            {
				MedicationDataSet.MedicationDataTable projectMedicationTable = ProjectMedicationManager.SelectListData(ProjectId);

                foreach (int medicationId in _medicationsAddedToProject)
                {
					ProjectMedicationManager.RemoveMedication(projectMedicationTable, medicationId);
                }

				ProjectMedicationManager.UpdateData(projectMedicationTable);
            }

			foreach (int subjectMedicationId in SubjectMedicationsAdded)
			{
				SubjectMedicationManager.Delete(subjectMedicationId, _userId, _changeReason, true);
			}
		}

		internal void Reset()
		{
			SubjectMedicationsAdded.Clear();
			_medicationsAddedToProject.Clear();
		}

		internal void Import(ImportActionPlan actionPlan)
		{
			if (!_importMappings.HaveSubjectMedicationSheet || !_importMappings.ProjectValue.IsMedicationInfoShown)
			{
				return;
			}

			// Clears the previous run's lists so that a later rollback covers only this run.
			Reset();

			// Loaded once and saved once after the loop. It stays null when the option is off and
			// is never used in that case.
			MedicationDataSet.MedicationDataTable projectMedicationTable =
				Options.AddMedicationsToProject ? ProjectMedicationManager.SelectListData(ProjectId) : null;

			foreach (DataRow subjectMedicationRow in _data.Tables[SheetName].Rows)
			{
				string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectMedicationRow);
				int? medicationId = ValidateTradeNameAndGetMedicationId(referenceId, subjectMedicationRow, actionPlan);

                // An unresolved trade name aborts the import with an exception; records inserted
                // before it stay in SubjectMedicationsAdded for RollbackImport.
                if (!medicationId.HasValue)
                {
                    throw new Exception("Invalid medication for ReferenceId $" + referenceId);
                }

				int? subjectMedicationId = InsertSubjectMedicationRecord(actionPlan, referenceId, medicationId.Value, subjectMedicationRow);
                // A null id means the row was skipped as a duplicate, so its medication is not
                // added to the project either.
                if (subjectMedicationId.HasValue)
                {
                    SubjectMedicationsAdded.Add(subjectMedicationId.Value);

                    if (Options.AddMedicationsToProject)
                    {
						bool added = ProjectMedicationManager.AddMedication(projectMedicationTable, _userId, 
							ProjectId, medicationId.Value, "", "", "");
						// Only medications newly put on the list are recorded, so a rollback never
						// removes ones that were already in the project.
						if (added)
						{
							_medicationsAddedToProject.Add(medicationId.Value);
							string tradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, subjectMedicationRow);
							actionPlan.MedicationsAddedToProject.Add(tradeName);
						}
                    }
                }
            }
		
			// All project-list additions from this run are saved together here.
			if (Options.AddMedicationsToProject)
			{
				ProjectMedicationManager.UpdateData(projectMedicationTable);
			}

		}

		internal void ValidateData(ImportActionPlan actionPlan)
		{
			var validator = new SubjectMedicationImportValidator(_data, _importMappings, this);
			validator.ValidateData(actionPlan);
		}

		/// <summary>
		/// Returns null for empty text and for names that are not in the route list; matching
		/// ignores letter case.
		/// </summary>
		internal int? ConvertAdministrationRouteNameToId(string routeName)
		{
			if (StringUtils.IsEmpty(routeName))
			{
				return null;
			}

			int administrationRoute;
			return AdministrationRoutes.TryGetValue(routeName, out administrationRoute) ? (int?)administrationRoute : null;
		}

		/// <summary>
		/// Shared by the validator and Import. A missing trade name adds an error and returns null
		/// without touching the plan's list. Otherwise the id comes from the cache, or from the
		/// database by customer and is cached there. An unknown name adds an error, but the
		/// reference id and trade name pair is still appended to
		/// actionPlan.SubjectMedicationsAdded.
		/// </summary>
		internal int? ValidateTradeNameAndGetMedicationId(string referenceId, DataRow dataRow, ImportActionPlan actionPlan)
		{
			if (!SubjectMedicationImportValidator.SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.TradeName, dataRow, actionPlan))
			{
				return null;
			}

			string tradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, dataRow);
			int? medicationId;

			if (TradeNameToMedicationId.TryGetValue(tradeName, out var existingMedicationId))
			{
				medicationId = existingMedicationId;
			}
			else
			{
				medicationId = MedicationManager.SelectMedicationIdFromTradeName(_customerId, tradeName);
				TradeNameToMedicationId.Add(tradeName, medicationId);
			}


			if (medicationId == null)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.TradeNameNotFound", tradeName, referenceId, SheetName));
			}

			actionPlan.SubjectMedicationsAdded.Add(new ReferenceIdMedication(referenceId, tradeName));

			return medicationId;
		}

		/// <summary>
		/// Reads and converts the row's values, skips stored duplicates, builds a SubjectMedication
		/// and saves it. Returns the new record's id, or null when the row was skipped as a
		/// duplicate and added to SubjectMedicationDuplicates.
		/// </summary>
		private int? InsertSubjectMedicationRecord(ImportActionPlan actionPlan, string referenceId, int medicationId, DataRow dataRow)
		{
			string administrationRoute = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.AdministrationRoute, dataRow);
			int? administrationRouteId = ConvertAdministrationRouteNameToId(administrationRoute);
			DateTime? beginDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.BeginDate, dataRow);
			DateTime? endDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.EndDate, dataRow);
			double timesPerDay = double.Parse(SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TimesPerDay, dataRow));
			double dose = double.Parse(SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MedicationDose, dataRow));
			string indication = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Indication, dataRow);
			string note = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SubjectMedicationNote, dataRow);

			int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);

			if (beginDate == null)
			{
				throw new Exception("Medication with no Begin date for ReferenceId " + referenceId);
			}

			// When IncludeDuplicateSubjectMedications is set, the database comparison is not run
			// at all.
			if (!Options.IncludeDuplicateSubjectMedications &&
				DoesMatchingRecordExistInDatabase(subjectId, medicationId, dose, timesPerDay, beginDate.Value, endDate,
					administrationRouteId))
			{
				string tradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, dataRow);
				actionPlan.SubjectMedicationDuplicates.Add(new ReferenceIdMedication(referenceId, tradeName));
				return null;
			}

			SubjectMedication subjectMedication;
			subjectMedication = new SubjectMedication(_userId, subjectId)
			{
				MedicationId = medicationId,
				BeginDate = beginDate.Value,
				EndDate = endDate,
				Dose = dose,
				TimesPerDay = timesPerDay,
				AdministrationRouteId = administrationRouteId,
				Indication = indication,
				Note = note,
				ChangeReason = _changeReason,
			};

			SubjectMedicationManager.UpdateData(subjectMedication.DataSet);

			// The id is read after UpdateData has saved the record's DataSet.
			return subjectMedication.SubjectMedicationId;
		}

		/// <summary>
		/// Built on first use from the "AdministrationRoute" entity list by turning the id-to-name
		/// map into a name-to-id map that ignores letter case.
		/// </summary>
		private IDictionary<string, int> AdministrationRoutes
		{
			get
			{
				if (_administrationRoutes == null)
				{
					IDictionary<int, string> routes = ResourceContext.ResourceProvider.GetList<int>(ResourceType.EntityList, "AdministrationRoute");
					IDictionary<string, int> result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
					foreach (KeyValuePair<int, string> route in routes)
					{
						result.Add(route.Value, route.Key);
					}

					_administrationRoutes = result;
				}

				return _administrationRoutes;
			}
		}

		/// <summary>
		/// Passes the arguments on to DoesMatchExist with the dates moved ahead of dose and times
		/// per day.
		/// </summary>
		internal static bool DoesMatchingRecordExistInDatabase(int subjectId, int medicationId, double dose, double timesPerDay, DateTime beginDate, DateTime? endDate, int? administrationRouteId)
		{
			return SubjectMedicationManager.DoesMatchExist(subjectId, medicationId, beginDate, endDate, dose, timesPerDay, administrationRouteId);
		}
	}
}
