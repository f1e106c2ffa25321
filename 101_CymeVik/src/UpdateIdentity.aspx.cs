/*
 * Edits a subject's identifying attributes. The subject is read from the data cache, or, for a new
 * entity, a blank one is cached first, and it is bound to the attributes control. Saving writes
 * the control's values into the entity and then stores the subject. Save-and-return goes to the
 * subject overview only when Save reports success.
 */
using System;
using System.Collections;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using Core = CymeVik.Web.UI.Core;
using DataLoaders = CymeVik.Web.UI.DataLoaders;

public partial class Subjects_UpdateIdentity : UpdateEntityBasePage<Subject>
{
    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = Core.ContextManager.Current.GetGlobalParameters();
        parameters.Add("includeUserInfo", false);
        parameters.Add("subjectId", EntityId);

        return parameters;
    }

    public override bool OnSave()
    {
        Attributes.Save();
        SubjectManager.UpdateData(Entity);
        return true;
    }

    protected override Subject GetEntity()
    {
        var subjectFunc = DataLoaders.SubjectsDataLoaders.Subject;
        if (IsNewEntity(subjectFunc))
        {
            var newSubject = new Subject(CustomerId, UserId);
            DataCache.AddCachedObject(subjectFunc, newSubject);
        }
        return DataCache.GetCachedObject<int, int, bool, Subject>(subjectFunc);
    }

    protected Subject Attributes_GetData()
    {
        return Entity;
    }

    protected void SaveAndReturn_Click(object sender, EventArgs e)
    {
        if (Save())
        {
            PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId).Redirect();
        }
    }

    protected void SaveAndContinueButton_Navigate(object sender, EventArgs e)
    {
        // Continue leaves for the overview without calling Save.
        PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId).Redirect();
    }
}
