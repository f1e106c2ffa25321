/*
 * Turns a request for a legacy page into a JSON object whose single url property holds that page's
 * address, chosen by the case-insensitive type string. GetProjectUrl handles customer- and
 * project-level pages and checks permissions itself through the current principal's security
 * context. GetSubjectUrl handles subject and encounter pages and relies only on its authorize
 * attribute. Unknown types end in a resource-not-found WebApiException, and requests that pass no
 * permission check in GetProjectUrl end in NotAuthorizedException.
 */
using System;
using System.Web.Http;
using System.Web.SessionState;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    [System.Web.Mvc.SessionState(SessionStateBehavior.Required)]   
    public class LegacyUrlController : ApiController
    {
        [CymeVikAuthorize(~UserPermission.None)]
        [Route("customers/{customerId:int}/legacyUrl")]
        [Route("customers/{customerId:int}/legacyUrl/{projectId:int?}")]
        public object GetProjectUrl(int customerId, string type, int? projectId = null, int? intervalId = null,
            int? portalId = null, int? reportId = null, int? variableGroupId = null, VariableGroupCategory? variableGroupCategory = null)
        {
            // Without a project id, only a user who can create customers or edit customer sharing
            // gets a link, and only for the new-project page. Every other combination falls
            // through to the project branch, which needs projectId, so it ends at the final throw.
            if (!projectId.HasValue && (CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, null, null, UserPermission.Customer_Create) ||
                CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, null, null, UserPermission.Customer_EditShare)))
            {
                // type is lowercased before comparing, so it must not be null; "ProjectUpdate" and
                // "projectupdate" both match.
                if (type.ToLower() == "projectupdate")
                {
                    return new { url = PageLinks.Projects.New.UrlCreator().Create() };
                }
            }

            // With a project id the user needs Project_Edit on that project; the switch then maps
            // type to a page, passing projectId.Value, which is known to be set here.
            if (projectId.HasValue && CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, projectId, null, UserPermission.Project_Edit))
            {
                switch (type.ToLower())
                {
                    case "findusages":
                        // A missing intervalId selects the new-interval page and a present one
                        // selects the update page for that interval; findusages and intervalupdate
                        // produce the same links.
                        if (!intervalId.HasValue)
                        {
                            return new { url = PageLinks.Intervals.New.UrlCreator(projectId.Value).Create()};
                        }

                        return new { url = PageLinks.Intervals.Update.UrlCreator(projectId.Value, intervalId.Value).Create() };
                    case "intervalupdate":
                        if (!intervalId.HasValue)
                        {
                            return new { url = PageLinks.Intervals.New.UrlCreator(projectId.Value).Create()};
                        }

                        return new { url = PageLinks.Intervals.Update.UrlCreator(projectId.Value, intervalId.Value).Create() };
                    case "portaloverview":
                        // portalId is passed through as is, null included.
                        return new { url = MvcPageLinks.PortalOverview.GetUrl(portalId) };
                    case "portalupdate":
                        return new { url = MvcPageLinks.PortalUpdate.GetUrlWithProjectId(projectId.Value) };
                    case "projectoverview":
                        return new { url = PageLinks.Projects.Overview.UrlCreator(projectId.Value).Create() };
                    case "projectupdate":
                        return new { url = PageLinks.Projects.Update.UrlCreator(projectId.Value).Create() };
                    case "projectexpressionupdate":
                        return new { url = PageLinks.Projects.UpdateExpression.UrlCreator(projectId.Value).Create() };
                    case "variablegroupupdate":
                        // Without variableGroupId the new-group page is built from
                        // variableGroupCategory, so the caller must supply a category; calling
                        // .Value on a null category throws InvalidOperationException.
                        if (!variableGroupId.HasValue)
                        {
                            return new {url = PageLinks.VariableGroups.New.UrlCreator(projectId.Value, variableGroupCategory.Value).Create()};
                        }

                        return new {url = PageLinks.VariableGroups.Update.UrlCreator(projectId, variableGroupId.Value).Create()};
                    default:
                        // A type not listed above is reported as a missing resource, not as an
                        // authorization failure.
                        throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());
                }
            }

            // Reached when neither permission branch returned, including the case of no projectId
            // and a user lacking both customer permissions.
            throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", UserPermission.Portal_UpdatePortalConfiguration);
        }

        [CymeVikAuthorize(UserPermission.Project_DataEntry_CanDisplayBlankEncounterFormPDF,
            UserPermission.Project_DataEntry_CanDisplayEncounterPDF, UserPermission.Project_DataEntry_CanStartEncounter)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/legacyurl")]
        public object GetSubjectUrl(int customerId, int projectId, int subjectId, string type, int? encounterId = null,
            int? intervalId = null, bool? isSecondary = null)
        {
            switch (type.ToLower())
            {
                case "encounterupdate":
                    if (!encounterId.HasValue)
                    {
                        // A new-encounter link needs intervalId; calling .Value on a null
                        // intervalId throws InvalidOperationException.
                        return new { url = PageLinks.Encounters.New.UrlCreator(subjectId, projectId, intervalId.Value).Create() };
                    }
                    else
                    {
                        // isSecondary == true maps a null isSecondary to false.
                        return new { url = PageLinks.Encounters.Update.UrlCreator(projectId, encounterId.Value, isSecondary == true).Create() };
                    }
                case "encounterpdf":
                    if (!encounterId.HasValue)
                    {
                        throw new Exception("EncounterId is required to generate link to encounter pdf");
                    }
                    else
                    {
                        return new { url = PageLinks.Forms.PrintForm.EncounterUrlCreator(encounterId.Value).Create() };
                    }
                case "subjectupdate":
                    // With an encounter id, subjectupdate returns the same encounter update link
                    // as encounterupdate; otherwise it links to the subject's update page.
                    return encounterId.HasValue ? new { url = PageLinks.Encounters.Update.UrlCreator(projectId, encounterId.Value, isSecondary == true).Create() } : new { url = PageLinks.Subjects.Update.UrlCreator(projectId, subjectId).Create() };
                default:
                    throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());
            }

        }
    }
}
