/*
 * Accepts uploaded files or a server directory and runs project and portal importers over them,
 * either analysing only or applying the changes. Uploaded files are identified by fileId, opened
 * through UploadedDocumentHandler, and have their document record verified through
 * VerifyAndDeleteUploadedDocumentRecord, with the update-only flag set when the call is not
 * analysis-only. Project imports obtain an importer from ImporterFactory and go through
 * ImportProject, which reports a null importer as an invalid file type and wraps exceptions with
 * the file name. The portal actions share ImportPortal. The directory import creates or updates
 * each configured customer and its users, then imports that customer's project files, throwing on
 * the first file that has errors.
 */
using CymeVik.Business.ImportExport;
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.Raw;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Http;
using CymeVik.Common.Core.Collections;

namespace CymeVik.Web.Services.Controllers
{
	public class ImportController : ApiController
	{
		[Route("customers/{customerId:int}/projects/import/{fileId}")]
		[CymeVikAuthorize(CymeVikRole.DataImportUser)]
		public ProjectImportModel PostProject(int customerId, string fileId, bool? analyzeOnly, ProjectImportModel.OptionsModel model)
		{
			// A missing request body falls back to default options; customer and user are always
			// taken from the route and the current principal, overriding anything in the body.
			var options = model == null ? new ProjectImportOptions() : model.ToProjectImportOptions();
			var securityContext = CymeVikPrincipal.Current.SecurityContext;

			options.CustomerId = customerId;
			options.UserId = securityContext.UserId;

			// Adding sites needs System Setup permission for this customer, checked before the
			// uploaded file is touched.
			if (options.CreateSitesThatDoNotExist)
			{
                if (!securityContext.HasAnyAccess(true, false, false, customerId, default(int?), default(int?), default(int?), default(int?), UserPermission.SystemSetup))
				{
					throw new Exception("You must have System Setup permission to add sites");
				}
			}

			// True only when analyzeOnly is explicitly false. A null analyzeOnly gives false here,
			// and the importer below also gets false (analyzeOnly == true), so null runs a full
			// import without the update-only flag.
			var updateOnlyAction = analyzeOnly == false;

			using (var uploadedDocumentHandler = new UploadedDocumentHandler(fileId))
			{
				ServiceLocator<IDocumentServices>.Instance.VerifyAndDeleteUploadedDocumentRecord(uploadedDocumentHandler.DocumentGlobalId, securityContext.UserId, updateOnlyAction);
				var isRawImport = RawImportExportUtils.IsRawImport(uploadedDocumentHandler.FilePath);

				if (isRawImport)
				{
                    // A raw import without Test Administration access returns a result carrying a
                    // NotAuthorized error instead of throwing; the document record has already
                    // been verified by this point.
                    if (!securityContext.HasAnyAccess(false, false, false, default(int?), securityContext.UserId, default(int?), default(int?), default(int?), UserPermission.TestAdministration))
					{
						var importResults = new ProjectImportResults(uploadedDocumentHandler.FileName, new List<CymeVikError>());
						importResults.Errors.Add(ErrorDefinition.General.NotAuthorized.ToError(new[] { UserRole.SystemAdministration }));
						return new ProjectImportModel(importResults);
					}
				}

				// Logged with project id 0.
				ServiceLocator<ISystemServices>.Instance.RecordUserActivity(securityContext.UserId, customerId, 0, $"Application Project Import (Raw: {isRawImport}, Analyze Only: {analyzeOnly})");
				var projectImportResults = ImportProject(ImporterFactory.GetProjectImporter(customerId, CymeVikPrincipal.Current.UserId, uploadedDocumentHandler.FilePath, base.Configuration.VirtualPathRoot, options), uploadedDocumentHandler, analyzeOnly == true);

                // Runs after both analysis and full imports, whether or not the results contain
                // errors, but is skipped if the import throws.
                ServiceLocator<IAuthenticationServices>.Instance.ClearAuthenticationCache(CymeVikPrincipal.Current.UserId);

                return new ProjectImportModel(projectImportResults);
			}
		}

		[Route("customers/import/")]
		[CymeVikAuthorize(CymeVikRole.TestAdministration)]
		public IEnumerable<CustomerModel> PostRawImportDirectory(string directoryPath)
		{
			// directoryPath must exist on the server running this code; each configuration entry
			// found there yields one customer in the returned list.
			if (!Directory.Exists(directoryPath))
			{
				throw new WebApiException(ErrorDefinition.General.FileNotFound.ToError(directoryPath));
			}

			var userId = CymeVikPrincipal.Current.UserId;
			var results = new List<CustomerModel>();

			foreach (var rci in ProjectRawImporter.GetImportConfigFileData(directoryPath))
			{
				CreateCustomerAndImportProjects(userId, rci);
				results.Add(new CustomerModel(rci.Customer));
			}

			return results;
		}

		[Route("customers/{customerId:int}/projects/{projectId:int}/portals/import/{fileId}/analysis")]
		[CymeVikAuthorize(CymeVikRole.DataExportUser)]
		public PortalImportResultsModel PostPortalAnalysis(int customerId, int projectId, string fileId, PortalImportOptionsModel model)
		{
			// A null portalId makes the importer work on a new portal.
			return ImportPortal(customerId, projectId, null, fileId, analyzeOnly: true, model: model);
		}

		[Route("customers/{customerId:int}/projects/{projectId:int}/portals/import/{fileId}")]
		[CymeVikAuthorize(CymeVikRole.DataExportUser)]
		public PortalImportResultsModel PostPortalImport(int customerId, int projectId, string fileId, PortalImportOptionsModel model)
		{
			var results = ImportPortal(customerId, projectId, null, fileId, analyzeOnly: false, model: model);

			// The project cache is cleared only when the import produced no errors and the
			// resulting portal has an Id.
			if (!results.Errors.Any() && results.Portal?.Id.HasValue == true)
			{
				ServiceLocator<ICacheServices>.Instance.ClearProjectValue(projectId);
			}

			return results;
		}

		[Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/import/{fileId}/analysis")]
		[CymeVikAuthorize(CymeVikRole.DataExportUser)]
		public PortalImportResultsModel PutPortalAnalysis(int customerId, int projectId, int portalId, string fileId, PortalImportOptionsModel model)
		{
			return ImportPortal(customerId, projectId, portalId, fileId, analyzeOnly: true, model: model);
		}

		[Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/import/{fileId}")]
		[CymeVikAuthorize(CymeVikRole.DataExportUser)]
		public PortalImportResultsModel PutPortalImport(int customerId, int projectId, int portalId, string fileId, PortalImportOptionsModel model)
		{
			return ImportPortal(customerId, projectId, (int?)portalId, fileId, analyzeOnly: false, model: model);
		}

		private static void CreateCustomerAndImportProjects(int userId, ProjectRawImporter.RawImportCustomer importCustomer)
		{
			var customer = importCustomer.Customer;
			// The customer is saved first so its CustomerId can be assigned to the users and used
			// by the project importers.
			ServiceLocator<ICustomerServices>.Instance.Update(userId, customer, false);

			var usernames = new List<string>();

			foreach (var user in importCustomer.Users)
			{
				usernames.Add(user.Username);

				user.PrimaryCustomerId = customer.CustomerId;

				var existingUser = ServiceLocator<IUserServices>.Instance.Get(user.Username, true, false, false);
				if (existingUser != null)
				{
					// The incoming role assignments are extended with the existing ones and then
					// replace the stored list; the existing user's other fields are kept. AddRange
					// does not remove duplicates.
					user.RoleAssignments.AddRange(existingUser.RoleAssignments);
					existingUser.RoleAssignments = user.RoleAssignments;
					ServiceLocator<IUserServices>.Instance.Update(userId: userId, user: existingUser, updateCustomerId: true, savePassword: false, saveSecurityQuestion: true);
				}
				else
				{
					ServiceLocator<IUserServices>.Instance.Update(userId: userId, user: user, updateCustomerId: true, savePassword: false, saveSecurityQuestion: true);
				}
			}

            // One options object serves every file; LicenseKey and ProjectName are overwritten per
            // file. The usernames just saved are passed as users to skip, and usernames are
            // matched across customers.
            var projectImportOptions = new ProjectImportOptions(userId, customer.CustomerId)
            {
                MatchUsernameAcrossCustomers = true,
                RenameConflictingInstallationLevelCodes = true,
                UsernameMapping = importCustomer.UsernameMapping,
                UsersToSkipOnImport = usernames
            };

            foreach (var file in importCustomer.ImportFileInfoCollection)
			{
				projectImportOptions.LicenseKey = file.LicenseKey;
				// For "12-My_Study.stx.zip" group 2 is "My_Study", which the next line turns into
				// "My Study"; a name not ending in ".zip" does not match and yields an empty name.
				projectImportOptions.ProjectName = new Regex(@"^([0-9]*-)?(.*?)(\.stx)?\.zip$").Match(file.FileName).Groups[2].Value;
                projectImportOptions.ProjectName = projectImportOptions.ProjectName.Replace("_", " ");

                var importer = ImporterFactory.GetProjectImporter(customer.CustomerId, userId, file.FilePath, "", projectImportOptions);

				// The file is opened here and closed when the import finishes, including when it
				// throws.
				using (var stream = File.Open(file.FilePath, FileMode.Open))
				{
					var projectImportResults = ImportProject(importer, file.FileName, stream, false);

					if (projectImportResults.Errors.Count > 0)
					{
						// The ProjectHadErrors entry is placed first so the failing file's name
						// heads the error list; the throw stops the remaining files and customers.
						projectImportResults.Errors.Insert(0, ErrorDefinition.ProjectImport.ProjectHadErrors.ToError(file.FileName));
						throw new WebApiException(projectImportResults.Errors.ToList());
					}
				}
			}
		}

		private static PortalImportResultsModel ImportPortal(int customerId, int projectId, int? portalId, string globalDocumentId, bool analyzeOnly, PortalImportOptionsModel model)
		{
			// portalValue is null when the model or its Portal is absent.
			var portalValue = model?.Portal?.ToBusinessObject(projectId, portalId);
			var userId = CymeVikPrincipal.Current.UserId;
			var importer = new PortalImporter(customerId, userId, projectId, portalId, portalValue);

			if (model != null)
			{
				// Include and exclude filters are applied only when a model was sent; otherwise
				// the importer keeps its defaults.
				importer.IncludeExclude(
							pageCodesToInclude: model.PageCodesToInclude,
							pageCodesToExclude: model.PageCodesToExclude,
							emailTemplateTypesToInclude: model.EmailTemplateTypesToInclude,
							emailTemplateTypesToExclude: model.EmailTemplateTypesToExclude
						);
			}

			// Same update-only flag as in PostProject, but derived from a non-nullable
			// analyzeOnly.
			var updateOnlyAction = !analyzeOnly;

			using (var uploadedDocumentHandler = new UploadedDocumentHandler(globalDocumentId))
			{
				ServiceLocator<IDocumentServices>.Instance.VerifyAndDeleteUploadedDocumentRecord(uploadedDocumentHandler.DocumentGlobalId, userId, updateOnlyAction);
				return new PortalImportResultsModel((PortalImportResults)importer.Run(uploadedDocumentHandler.FileName, uploadedDocumentHandler.FileStream, analyzeOnly));
			}
		}

		private static ProjectImportResults ImportProject(Importer importer, UploadedDocumentHandler documentHandler, bool analyzeOnly)
		{
			return ImportProject(importer, documentHandler.FileName, documentHandler.FileStream, analyzeOnly);
		}

		private static ProjectImportResults ImportProject(Importer importer, string fileName, Stream stream, bool analyzeOnly)
		{
			// A null importer is reported as an invalid file type inside the results instead of as
			// an exception.
			if (importer == null)
			{
				var error = new ProjectImportResults(fileName, new List<CymeVikError>());
				error.Errors.Add(ErrorDefinition.General.InvalidFileType.ToError(fileName));
				return error;
			}

			try
			{
				return (ProjectImportResults)importer.Run(fileName, stream, analyzeOnly);
			}
			catch (Exception ex)
			{
				// The exception is rewrapped so its message names the file, and the original is
				// kept as the inner exception.
				throw new Exception($"Error importing file {fileName}: {ex.Message}", ex);
			}
		}
	}
}
