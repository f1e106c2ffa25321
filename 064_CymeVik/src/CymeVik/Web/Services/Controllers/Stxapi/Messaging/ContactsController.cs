/*
 * Returns one page of contacts for a customer's project, and the signed-in principal decides where
 * the contacts come from. The project id is checked first. A principal tied to a subject gets that
 * subject's contacts with names hidden. Any other user gets their own contacts, and whether names
 * show is taken from the project's cached settings. Both branches use one SqlContext and turn the
 * paging parameters into their business form before calling the service.
 */
using System.Web.Http;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;
using CymeVik.Web.UI.Security;
using CymeVik.Web.Services.Core;
using CymeVik.Common.Core.Enums;
using Unrestricted = CymeVik.Web.Services.Controllers.Stxapi.Models.Core.UnrestrictedAttribute;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Data.Core;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Errors;
using System;
using System.Data;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
    public class ContactsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Tasks)]
        [Route("customers/{customerId:int}/contacts")]
        public PartialListModel<ContactModel> GetList(int customerId, int? projectId = null, string query = null, string searchField = null, [FromUri] PagingParametersModel pagingParams = null)
        {
            // Although projectId is optional in the signature, a missing value ends the request
            // here, before any context is opened or any service is called.
            if (!projectId.HasValue)
            {
                throw new Exception("Parameter 'projectId' is required to get a subject's contacts");
            }

            var principal = CymeVikPrincipal.Current;
            var subjectId = principal.SecurityContext.SubjectId;

            // Null paging parameters are replaced by a default instance, so ToBusinessObject can
            // be called safely in either branch below.
            pagingParams = pagingParams ?? new PagingParametersModel();
            using (var context = new SqlContext())
            {
                IEnumerable<ContactModel> items;

                // Subject principals return early, and the false passed to each ContactModel keeps
                // subject names hidden whatever the project setting is.
                if (subjectId.HasValue)
                {
                    var contacts = ServiceLocator<IUserServices>.Instance.GetSubjectContacts(customerId, projectId.Value, subjectId.Value, query, searchField, pagingParams.ToBusinessObject(), context);

                    return new PartialListModel<ContactModel>(
                        total: contacts.Total,
                        items: contacts.Items.Select(u => new ContactModel(u, false)));
                 }

                // Only principals without a subject reach this point; the project's cached
                // IsSubjectNameShown flag then decides whether each ContactModel shows subject
                // names.
                var showSubjectNames = ServiceLocator<ICacheServices>.Instance
                   .GetProjectValue((int)projectId)
                   .IsSubjectNameShown;

            
                var userContacts = ServiceLocator<IUserServices>.Instance.GetUserContacts(customerId, projectId.Value, principal.UserId, query, searchField, pagingParams.ToBusinessObject(), context);

                items = userContacts.Items.Select(u => new ContactModel(u, showSubjectNames));

                return new PartialListModel<ContactModel>(
                total: userContacts.Total,
                items: items);
            }
        }
    }
}
