/*
 * Serves and accepts files for data-entry variable values. Post stores the uploaded files, records
 * each upload against the current user and returns their global ids and names. Get first checks
 * whether the id is such an upload recorded for the current user; if so, it streams the file
 * straight from the upload handler. Otherwise it loads the saved document, works out the customer,
 * project, site and subject it belongs to, checks the caller's access for that scope and streams
 * the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Documents;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Http;
using CymeVik.Data;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using HttpUtils = CymeVik.Common.Http.HttpUtils;


namespace CymeVik.Web.Services.Controllers.Stxapi
{
  public class DocumentsController : ApiController
  {
    /// <summary>
    /// Passed to HasAnyAccess for every saved-document check, and reported in the
    /// NotAuthorizedException when that check fails.
    /// </summary>
    private static readonly UserPermission[] VariableDocumentPermissions = {
      UserPermission.AccessAllDataViewData,
      UserPermission.AccessChildCustomerDataViewData,
      UserPermission.AccessChildSiteDataViewData,
      UserPermission.AccessChildSiteSubjectDataViewData,
      UserPermission.AccessOwnDataViewData,
      UserPermission.AccessOwnSiteDataViewData,
      UserPermission.AccessOwnSiteSubjectDataViewData,
      UserPermission.AccessSubjectDataViewData,
      UserPermission.ManageContents,
      UserPermission.ManageMyContents
    };

    [Route("documents/{documentId:guid}")]
    [CymeVikAuthorize(UserPermission.ManageOwnAccountSettings)]
    public HttpResponseMessage Get(Guid documentId, bool attachment = true)
    {
      using (var context = new SqlContext(false))
      {
        // The upload check runs before the saved-document lookup, so a file the current user
        // uploaded is returned here without going through ValidatePermissions. Only a record
        // matching both this id and this user id opens this path.
        var (stream, fileName) = IsUploadedButNotSaved(documentId, CymeVikPrincipal.Current.UserId, context);
        if (stream != null && fileName != null)
        {
          return HttpUtils.HandleNonCacheableResource(stream, fileName, attachment);
        }

        var documentServices = ServiceLocator<IDocumentServices>.Instance;
        var document = documentServices.GetDocument(documentId, context);
        if (document == null)
        {
          throw new WebApiException(ErrorDefinition.General.FileNotFound.ToError("Could not find file with Global Document Id: " + documentId));
        }

        // Permissions are checked on the document's metadata before GetDocumentWithStream opens
        // its content, so a refused caller never reaches the stream.
        ValidatePermissions(document, context);

        var fileDoc = documentServices.GetDocumentWithStream(documentId, context);
        return HttpUtils.HandleNonCacheableResource(fileDoc.Stream, fileDoc.FileName, attachment);
      }
    }

    [Route("documents")]
    [CymeVikAuthorize(UserPermission.ManageOwnAccountSettings)]
    public async System.Threading.Tasks.Task<IEnumerable<object>> Post()
    {
      var userId = CymeVikPrincipal.Current.UserId;
      var documentServices = ServiceLocator<IDocumentServices>.Instance;

      var result = new List<object>();
      // The upload handler is disposed only after the database context block ends, and every
      // uploaded document is recorded through the same context, so one SqlContext covers the whole
      // batch.
      using (var files = await RequestDocumentHandler.CreateInstance(Request))
      {
        using (var context = new SqlContext(true))
        {
          try
          {
            foreach (var file in files.UploadedDocuments)
            {
              documentServices.RecordDocumentUpload(file.GlobalDocumentId, userId, context);
              result.Add(new { file.GlobalDocumentId, file.FileName });
            }
          }
          catch (Exception e)
          {
            // Any exception from recording is passed to the context's own handler rather than
            // dealt with here.
            context.HandleException(e);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns the stream and name of a pending upload only when the document service confirms a
    /// record for this id and user. Otherwise both are null, which Get treats as not an upload.
    /// </summary>
    private static (Stream stream, string fileName) IsUploadedButNotSaved(Guid documentId, int userId, SqlContext context)
    {
      var uploadedDocumentManager = new UploadedDocumentHandler(documentId);
      if (!ServiceLocator<IDocumentServices>.Instance.VerifyAndDeleteUploadedDocumentRecord(uploadedDocumentManager.DocumentGlobalId, userId, context: context))
      {
        return (null, null);
      }

      return (uploadedDocumentManager.FileStream, uploadedDocumentManager.FileName);
    }

    /// <summary>
    /// Scope for the access check: the category decides which of the other members are passed to
    /// HasAnyAccess.
    /// </summary>
    private struct DocumentKeys
    {
      public VariableGroupCategory Category { get; set; }
      public int CustomerId { get; set; }
      public int? ProjectId { get; set; }
      public int? SiteId { get; set; }
      public int SubjectId { get; set; }
    }

    /// <summary>
    /// Keys are tried in a fixed order. A document without a variable is refused; a subject-level
    /// value wins next; then a project-subject value, which needs both ids; and finally an
    /// encounter value. A document with none of these raises an unexpected error.
    /// </summary>
    private static DocumentKeys GetDocumentKeys(DataEntryDocument document, SqlContext context)
    {
      if (document.VariableId == null)
      {
        throw new WebApiException(ErrorDefinition.General.NotAllowed
          .ToError($"Access to document {document.DocumentGlobalId} is not allowed. Document is not a variable value document."));
      }

      if (document.SubjectSubjectId != null)
      {
        var customerId = ServiceLocator<ISubjectServices>.Instance.GetSubjectsCustomerId((int) document.SubjectSubjectId, context);
        // If the subject has no customer, CustomerId falls back to 0 through GetValueOrDefault.
        return new DocumentKeys { Category = VariableGroupCategory.UserSubject, CustomerId = customerId.GetValueOrDefault(), SubjectId = (int) document.SubjectSubjectId};
      }

      if (document.ProjectSubjectProjectId != null && document.ProjectSubjectSubjectId != null)
      {
        var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue((int) document.ProjectSubjectProjectId);
        var siteId = ServiceLocator<IProjectSubjectServices>.Instance.GetSiteId(project.ProjectId, (int) document.ProjectSubjectSubjectId, context);
        return new DocumentKeys { Category = VariableGroupCategory.ProjectSubject, CustomerId = project.CustomerId, ProjectId = project.ProjectId, SiteId = siteId, SubjectId = (int) document.ProjectSubjectSubjectId};
      }

      if (document.EncounterId == null)
      {
        throw new WebApiException(ErrorDefinition.General.UnexpectedError
          .ToError($"Document {document.DocumentGlobalId} did not have expected key values."));
      }

      // Project and subject come from the loaded encounter, not from the document, so the site
      // lookup and the access check use the encounter's own project and subject.
      var encounter = EncounterManager.SelectData(-1, (int) document.EncounterId);
      var encounterProject = ServiceLocator<ICacheServices>.Instance.GetProjectValue(encounter.ProjectId);
      var encounterSiteId = ServiceLocator<IProjectSubjectServices>.Instance.GetSiteId(encounter.ProjectId, encounter.SubjectId, context);
      return new DocumentKeys { Category = VariableGroupCategory.Encounter, CustomerId = encounterProject.CustomerId, ProjectId = encounterProject.ProjectId, SiteId = encounterSiteId, SubjectId = encounter.SubjectId};
    }

    private void ValidatePermissions(DataEntryDocument document, SqlContext context)
    {
      var userContext = CymeVikPrincipal.Current.SecurityContext;
      var keys = GetDocumentKeys(document, context);

      // Subject-level values are checked against customer and subject only, with no project or
      // site.
      if (keys.Category == VariableGroupCategory.UserSubject)
      {
        if (!userContext.HasAnyAccess(customerId: keys.CustomerId, subject: true, subjectId: keys.SubjectId, permissions: VariableDocumentPermissions))
        {
          throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "Cannot access saved variable document", VariableDocumentPermissions);
        }
        return;
      }

      if (keys.Category == VariableGroupCategory.ProjectSubject || keys.Category == VariableGroupCategory.Encounter)
      {
        if (!userContext.HasAnyAccess(customerId: keys.CustomerId, subject: true, project: true, priv: true, projectId: keys.ProjectId, siteId: keys.SiteId, subjectId: keys.SubjectId, permissions: VariableDocumentPermissions))
        {
          throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "Cannot access saved variable document", VariableDocumentPermissions);
        }
        return;
      }

      throw new WebApiException(ErrorDefinition.General.UnexpectedError.ToError($"Unable to categorize document {document.DocumentGlobalId}."));
    }
  }
}
