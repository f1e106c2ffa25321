/*
 * Edits a subject's identifying attributes. Subject data is loaded through DataCache without user
 * information, and GetEntity supplies a new cached Subject when the page is creating one. The
 * Attributes control binds to the entity. OnSave first writes the control's values into the
 * entity, then persists the entity. Saving and returning leads back to the subject's overview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;
using CymeVik.Business.Core;
using CymeVik.Business.Loaders;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Core.Caches;
using CymeVik.Core.Export;
using CymeVik.Core.Utils;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Licenses;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Report;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Controls.Input.Dates;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Output.Data;
using DataSourceControl = CymeVik.Web.UI.Controls.Input.DataBound.DataSourceControl;
using DataLoaders = CymeVik.Web.UI.DataLoaders;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using CymeVik.Common.Core.Applications;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Licenses;
using CymeVik.Common.Core.License;

public partial class Subjects_UpdateIdentity : UpdateEntityBasePage<Subject>
{
    #region Control References

    protected Subjects_Controls_IdentifyingAttributes Attributes;

    #endregion

    #region Entity

    /// <summary>
    /// Gets the data cache parameters.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();
        // User information is left out; only identifying attributes are edited here.
        parameters.Add("includeUserInfo", false);
        parameters.Add("subjectId", base.EntityId);
        return parameters;
    }

    /// <summary>
    /// Called when the entity should be saved.
    /// </summary>
    /// <returns>true if successful.</returns>
    public override bool OnSave()
    {
        // The control's values must be written into Entity before UpdateData persists it. The
        // method reports success whenever these calls return without throwing.
        Attributes.Save();
        SubjectManager.UpdateData(Entity);
        return true;
    }

    /// <summary>
    /// Gets the control's data.
    /// </summary>
    /// <returns>The control's data.</returns>
    protected override Subject GetEntity()
    {
        var parameters = DataLoaders.SubjectsDataLoaders.Subject;

        // For a new entity, a fresh Subject is cached under the loader key, so the GetCachedObject
        // call below returns it instead of loading one.
        if (IsNewEntity(parameters))
        {
            var subject = new Subject(CustomerId, UserId);
            DataCache.AddCachedObject(parameters, subject);
        }
        return DataCache.GetCachedObject(parameters);
    }

    protected Subject Attributes_GetData()
    {
        return Entity;
    }

    #endregion

    #region Event Handler Functions

    protected void SaveAndReturn_Click(object sender, EventArgs e)
    {
        // Redirects only when the base Save returns true; otherwise the user stays on the page.
        if (Save())
        {
            PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId.Value).Redirect();
        }
    }

    protected void SaveAndContinueButton_Navigate(object sender, EventArgs e)
    {
        // Goes straight back to the overview without calling Save in this handler.
        PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId.Value).Redirect();
    }

    #endregion
}
