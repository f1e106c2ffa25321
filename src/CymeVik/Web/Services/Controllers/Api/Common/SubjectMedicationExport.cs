/*
 * Builds one export model of a project's subject medication records from data fetched by
 * SubjectMedicationExporter. CreateModel first turns each subject medication into a row and
 * records, in two shared sets, which medication and subject ids occur. The later steps read those
 * sets, so only subjects and medications that appear in some row are exported. Administration
 * routes and medication classes are added in full, without that filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ImportExport.Medications;
using CymeVik.Business.Medications;
using CymeVik.Business.Subjects;
using CymeVik.Web.Services.Controllers.Api.Models;

namespace CymeVik.Web.Services.Controllers.Api.Common
{
    public static class SubjectMedicationExport
    {
        /// <summary>
        /// T and Z are literal characters and four fractional-second digits are written; the
        /// DateTime is formatted as given, with no conversion between local time and UTC.
        /// </summary>
        private static string GetJsonDate(DateTime date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:ss.ffffZ");
        }

        /// <summary>
        /// The three ids are used only for the data fetch; showReferenceId decides whether subject
        /// reference ids are exported.
        /// </summary>
        public static SubjectMedicationExportModel CreateModel(int userId, int customerId, int projectId, bool showReferenceId)
        {
            var model = new SubjectMedicationExportModel();

            // A HashSet holds each id once, however many rows share it.
            HashSet<int> medicationsUsed = new HashSet<int>();
            HashSet<int> subjectsWithMedications = new HashSet<int>();

            SubjectMedicationExporter.SubjectExportData data = SubjectMedicationExporter.GetExportData(userId, customerId, projectId);

            // Must run before AddSubjectModels and AddMedicationModels, since those read the two
            // sets it fills; if it ran after them, both of their lists would come out empty.
            AddSubjectMedicationData(model, medicationsUsed, subjectsWithMedications, data);

            AddAdministrationRoutes(model);
            AddMedicationClasses(model, data);
            AddSubjectModels(model, data, subjectsWithMedications, showReferenceId);
            AddMedicationModels(model, data, medicationsUsed);

            return model;
        }

        /// <summary>
        /// Adds one entry for each medication in data.Medications whose id occurs in at least one
        /// subject medication row, keeping the order of data.Medications.
        /// </summary>
        private static void AddMedicationModels(SubjectMedicationExportModel model, SubjectMedicationExporter.SubjectExportData data, HashSet<int> medicationsUsed)
        {
            var modelList = new List<SubjectMedicationExportModel.MedicationModel>();
            model.Medications = modelList;

            foreach (Medication medication in data.Medications)
            {
                if (medicationsUsed.Contains(medication.MedicationId))
                {
                    // The class links for this medication, used only to fill MedicationClasses
                    // with their class ids.
                    IEnumerable<MedicationClassMedication> medicationClassMedications = data.MedicationClassLookup[medication.MedicationId];

                    // MedicationClasses is null rather than an empty sequence when the medication
                    // has no class links; Code takes DataExportName.
                    var medicationModel = new SubjectMedicationExportModel.MedicationModel
                    {
                        Id = medication.MedicationId,
                        Description = medication.Description,
                        Code = medication.DataExportName,
                        GenericName = medication.GenericName,
                        TradeName = medication.TradeName,
                        UnitOfMeasure = medication.UnitOfMeasure,
                        MedicationClasses = medicationClassMedications.Any() ? medicationClassMedications.Select(mc => mc.MedicationClassId) : null
                    };

                    modelList.Add(medicationModel);
                }
            }
        }

        /// <summary>
        /// Uses the same filter as for medications: a subject in data.Subjects with no medication
        /// row is left out.
        /// </summary>
        private static void AddSubjectModels(SubjectMedicationExportModel model, SubjectMedicationExporter.SubjectExportData data, ICollection<int> subjectsWithMedications, bool showReferenceId)
        {
            var modelList = new List<SubjectMedicationExportModel.SubjectModel>();
            model.Subjects = modelList;

            foreach (ProjectSubject subject in data.Subjects)
            {
                if (subjectsWithMedications.Contains(subject.SubjectId))
                {
                    // ReferenceId is null unless showReferenceId is true, while the numeric Id is
                    // always kept.
                    var subjectModel = new SubjectMedicationExportModel.SubjectModel
                    {
                        Id          = subject.SubjectId,
                        ReferenceId = showReferenceId ? subject.ReferenceId : null
                    };

                    modelList.Add(subjectModel);
                }
            }
        }

        /// <summary>
        /// Exports every route in AdministrationRoute.Routes, whether or not any row uses it.
        /// </summary>
        private static void AddAdministrationRoutes(SubjectMedicationExportModel model)
        {
            var modelList = new List<SubjectMedicationExportModel.AdministrationRouteModel>();
            model.AdministrationRoutes = modelList;

            foreach (AdministrationRoute route in AdministrationRoute.Routes)
            {
                var routeModel = new SubjectMedicationExportModel.AdministrationRouteModel
                {
                    Id   = route.Id,
                    Name = route.Name
                };

                modelList.Add(routeModel);
            }
        }

        /// <summary>
        /// Builds the class list from data.MedicationClassMedications, without filtering by
        /// medicationsUsed.
        /// </summary>
        private static void AddMedicationClasses(SubjectMedicationExportModel model, SubjectMedicationExporter.SubjectExportData data)
        {
            var modelList = new List<SubjectMedicationExportModel.MedicationClassModel>();
            model.MedicationClasses = modelList;

            // Distinct on the anonymous type compares id and name together, so links (3, "A"), (3,
            // "A"), (4, "B") give two classes, while the same id under two names would give two
            // entries.
            var models = data.MedicationClassMedications.Select(mc => new { mc.MedicationClassId, mc.MedicationClassName }).Distinct()
                                                        .Select(mcm => new SubjectMedicationExportModel.MedicationClassModel
                                                                       {
                                                                           Id   = mcm.MedicationClassId,
                                                                           Name = mcm.MedicationClassName
                                                                       });

            modelList.AddRange(models);
        }

        /// <summary>
        /// Writes one row per subject medication without merging duplicates, and adds each row's
        /// medication and subject id to the sets that CreateModel passed in.
        /// </summary>
        private static void AddSubjectMedicationData(SubjectMedicationExportModel model, ISet<int> medicationsUsed, ISet<int> subjectsWithMedications, SubjectMedicationExporter.SubjectExportData data)
        {
            IList<SubjectMedicationExportModel.SubjectMedicationModel> modelList = new List<SubjectMedicationExportModel.SubjectMedicationModel>();
            model.SubjectMedications = modelList;

            foreach (SubjectMedication subjectMedication in data.SubjectMedications)
            {
                medicationsUsed.Add(subjectMedication.MedicationId);
                subjectsWithMedications.Add(subjectMedication.SubjectId);

                // Dates are turned into strings by GetJsonDate, and a missing EndDate stays null
                // instead of being formatted; the other fields are passed through unchanged.
                var smModel = new SubjectMedicationExportModel.SubjectMedicationModel
                {
                    SubjectId             = subjectMedication.SubjectId,
                    MedicationId          = subjectMedication.MedicationId,
                    BeginDate             = GetJsonDate(subjectMedication.BeginDate),
                    EndDate               = subjectMedication.EndDate == null ? null : GetJsonDate(subjectMedication.EndDate.Value),
                    Dose                  = subjectMedication.Dose,
                    TimesPerDay           = subjectMedication.TimesPerDay,
                    AdministrationRouteId = subjectMedication.AdministrationRouteId,
                    Indication            = subjectMedication.Indication,
                    Note                  = subjectMedication.Note
                };

                modelList.Add(smModel);
            }
        }
    }
}
