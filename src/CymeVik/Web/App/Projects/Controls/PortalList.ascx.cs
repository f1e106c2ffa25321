/*
 * Lists portals and handles deletion by hooking its own Delete event in the constructor: the
 * handler removes the portal through the portal service, then rebinds so the list reflects the
 * removal. Site names for display are looked up one site per call.
 */
using System;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class PortalList : ListUserControl<Portal>
    {
        public PortalList()
        {
            Delete += OnDelete;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        private void OnDelete(int entityId, object sender, EventArgs eventArgs)
        {
            ServiceLocator<IPortalServices>.Instance.Delete(entityId);
            ReDataBind();
        }

        public override ListViewDecorator GetListView()
        {
            return ListView;
        }

        protected void SubmitButton_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Makes one service call each time it runs, and reads SiteName from the result without
        /// checking that a site was found.
        /// </summary>
        protected string GetSiteName(int siteId)
        {
            var site = ServiceLocator<ISiteServices>.Instance.Get(siteId);
            return site.SiteName;
        }
    }
}
