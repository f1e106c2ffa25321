/*
 * Edit page for a subject's identifying attributes. Cache parameters carry the subject ID and set
 * includeUserInfo to false. GetEntity creates a new Subject for the current customer and user when
 * none exists yet. OnSave has the Attributes control copy its fields into the entity before the
 * subject is persisted.
 */
using System.Collections;
using CymeVik.Business.Config;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Subjects_UpdateIdentity : UpdateEntityBasePage<Subject>
   {
   protected override IDictionary GetDataCacheParameters()
      {
      IDictionary parameters = ContextManager.Current.GetGlobalParameters();
      parameters.Add("includeUserInfo", false);
      parameters.Add("subjectId", EntityId);
      return parameters;
      }

   public override bool OnSave()
      {
      // Must run first so the entity holds the edited values before they are saved.
      Attributes.Save();

      SubjectManager.UpdateData(Entity);

      return true;
      }
   
   protected override Subject GetEntity()
      {
      Function<int, int, bool, Subject> entityFunc = SubjectsDataLoaders.Subject;
      // A new subject is created and cached only once, so postbacks keep editing the same
      // instance.
      if (IsNewEntity(entityFunc))
         {
         var subject = new Subject(CustomerId, UserId);
         DataCache.AddCachedObject(entityFunc, subject);
         }

      return DataCache.GetCachedObject(entityFunc);
      }

   protected Subject Attributes_GetData()
      {
      return Entity;
      }

   protected void SaveAndReturnButton_Navigate(object sender, System.EventArgs e)
      {
      // Redirects to the subject overview, built from the entity's customer, the page's project
      // and the subject ID.
      System.Web.HttpContext.Current.Response.Redirect(MvcPageLinks.SubjectOverview.GetUrl(Entity.CustomerId, ProjectId, Entity.SubjectId));
      }
   }
