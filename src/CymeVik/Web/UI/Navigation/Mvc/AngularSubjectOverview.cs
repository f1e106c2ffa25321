/*
 * Builds the link to a subject's overview page: the customer, project and subject ids fill the
 * three slots of a fixed route, in that order, and the result is joined to the site's external
 * root.
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Navigation.Mvc {

    public class AngularSubjectOverview : PageLink {

        public AngularSubjectOverview()
            : base("legacy/customers/{0}/projects/{1}/subjects/{2}/overview") {
        }

        public String GetUrl( int customerId, int? projectId, int subjectId ) {
            return UrlUtils.Combine(UrlUtils.CreateExternalUrl("~"), BaseUrl.FormatMe( customerId, projectId, subjectId ), null);
        }
    }
}
