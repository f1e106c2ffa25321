/*
 * Lists variable groups. It builds export links from each row's group identity and category. The
 * quick edit save clears the cache before rebinding.
 */
using System;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class VariableGroupList : ListUserControl<IReferenceableVariableGroup>
    {
        public override ListViewDecorator GetListView()
        {
            return ListView;
        }

        protected UrlCreator GetExportVariableGroupUrlCreator(IVariableGroup row)
        {
            // The group identity is cast to int before the link is built.
            var variableGroupId = (int)row.VariableGroupIdentity;
            var category = row.Category;

            var creator = PageLinks.VariableGroups.Export
                .UrlCreator(variableGroupId, category);

            return creator;
        }

        protected void SaveQuickEditButton_Click(object sender, EventArgs e)
        {
            // Clearing the cache first makes ReDataBind fetch fresh rows, not the cached ones.
            ClearCache();
            ReDataBind();
        }
    }
}
