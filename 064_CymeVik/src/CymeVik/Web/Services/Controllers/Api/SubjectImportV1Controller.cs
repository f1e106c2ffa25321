/*
 * Accepts a project's subject-data Excel file, either in the request itself or through a
 * previously uploaded document given by globalDocumentId, and checks its file type before anything
 * else runs. It then records the activity and builds an import manager from the JSON form model
 * and the chosen file stream. Validation produces an action plan. The import runs only when
 * analysisOnly is false and the plan has no errors. Either way, the plan's errors, warnings and
 * statistics are returned in the same results shape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.Services.Controllers.Api.Models;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api/v1")]
    public class SubjectImportV1Controller : ApiController
    {
        [ThrottleFilter]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/import")]
        [CymeVikAuthorize(UserPermission.EnterClinicalData)]
        public async Task<SubjectImportResultsModel> Post(int customerId, int projectId, Guid? globalDocumentId = null, bool analysisOnly = false)
        {
            int currentUserId = CymeVikPrincipal.Current.UserId;

            // Both handlers are disposed when the block ends. uploadedFileHandler is null when no
            // globalDocumentId is given, and C# allows a using statement on null.
            using (var documentHandler = await RequestDocumentHandler.CreateInstance(Request))
            using (var uploadedFileHandler = globalDocumentId == null ? null : new CymeVik.Common.Core.UploadedDocumentHandler(globalDocumentId.Value))
            {
                // The type check comes before the activity record and before any document or
                // import work, so a rejected file throws before anything is recorded.
                VerifyContent(documentHandler, uploadedFileHandler);

                if (globalDocumentId != null)
                {
                    ServiceLocator<IDocumentServices>.Instance.VerifyAndDeleteUploadedDocumentRecord(globalDocumentId.Value, currentUserId);
                }

                ServiceLocator<ISystemServices>.Instance.RecordUserActivity(currentUserId, customerId, projectId, $"API Subject Import (analysis only={analysisOnly})");

                // The model JSON always comes from the first request document. The file stream
                // comes from the stored upload when one was given, and otherwise from that same
                // request document.
                SubjectImportPostModel model = CreateModelFromJsonString(documentHandler.UploadedDocuments[0].ModelJson);

                Stream stream = uploadedFileHandler != null ? uploadedFileHandler.FileStream : documentHandler.UploadedDocuments[0].FileStream;

                var manager = new SubjectDataImportManager(currentUserId, customerId, projectId, model.ChangeReason, model.ToBusinessObject(), stream);

                ImportActionPlan actionPlan = manager.Validate();

                // Returning here leaves the data untouched. Callers can run analysisOnly=true to
                // see errors and statistics first, then repeat the call to import.
                if (analysisOnly || actionPlan.Errors.Any())
                {
                    return CreateResultsModel(actionPlan);
                }

                // The import takes the same plan that Validate produced, so the statistics
                // returned below describe what was imported.
                manager.Import(actionPlan);

                return CreateResultsModel(actionPlan);
            }
        }

        /// <summary>
        /// Errors, Warnings and Results are lazy LINQ Select sequences, so the message conversion
        /// runs only when the model is enumerated, for example during serialization.
        /// </summary>
        private static SubjectImportResultsModel CreateResultsModel(ImportActionPlan actionPlan)
        {
            var model = new SubjectImportResultsModel
            {
                Errors = actionPlan.Errors.Select(e => e.GetErrorMessage()),
                Warnings = actionPlan.Warnings.Select(w => w.GetErrorMessage())
            };

            IList<ImportActionPlan.DisplayRow> results = actionPlan.GetStatisticsForDisplay();

            model.Results = results.Select(s => SubjectImportResultsModel.Result.FromBusinessObject(s));

            return model;
        }

        private static SubjectImportPostModel CreateModelFromJsonString(string modelAsJson)
        {
            try
            {
                // A null or empty string yields a default model rather than an error. Non-empty
                // JSON is read with camel-case conversion.
                return string.IsNullOrEmpty(modelAsJson) ? new SubjectImportPostModel() : modelAsJson.FromJson<SubjectImportPostModel>(withCamelCaseConversion: true);
            }
            catch (Exception ex)
            {
                // The raw JSON text is put into the message so a malformed form value can be seen
                // in the error.
                throw new Exception("Could not create SubjectImportPostModel from Form Data: " + modelAsJson, ex);
            }

        }

        /// <summary>
        /// Checks in order: the first request document's content type, then its extension, then the
        /// stored upload's extension if the first was empty. For example, content type "text/plain"
        /// with extension ".xls" passes. All comparisons are exact string matches.
        /// </summary>
        private static void VerifyContent(RequestDocumentHandler documentHandler, UploadedDocumentHandler uploadedFileHandler)
        {
            string extension = null;
            string contentType = null;

            if (documentHandler != null)
            {
                contentType = documentHandler.UploadedDocuments[0].ContentType;
                if (contentType == "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" || contentType == "application/vnd.ms-excel")
                {
                    return;
                }

                extension = documentHandler.UploadedDocuments[0].FileExtension;
            }

            if (string.IsNullOrEmpty(extension) && uploadedFileHandler != null)
            {
                extension = uploadedFileHandler.FileExtension;
            }

            if (extension == ".xlsx" || extension == ".xls")
            {
                return;
            }

            // When documentHandler is null or the type check fails, the message shows whichever
            // content type and extension were found, and any null value appears as empty text.
            throw new WebApiException(ErrorDefinition.General.InvalidFileType.ToError("Expected Excel file, but found Content Type of " + contentType + " and file extension of " + extension));
        }
    }
}
