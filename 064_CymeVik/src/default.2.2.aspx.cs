/*
 * System-setup page that lists the customer's sites, its users and its subject variable groups,
 * each read through the data cache. The delete handlers delete through a service or manager,
 * remove the item from the cached list and rebind, so the list is not reloaded. The cache
 * parameters clear projectId and set userType to Customer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Config;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.WebForms.Input;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using Enums=CymeVik.Business.Config.Enums;

   public partial class SystemSetup_Default
      : BasePage
      {
      public List<Site> SiteList_GetData()
         {
         return GetSiteList();
         }

      public List<User> UserList_GetData()
         {
         return DataCache.GetCachedObject<int, List<User>>(UsersDataLoaders.GetUsersForCustomer);
         }
        
      protected override IDictionary GetDataCacheParameters()
         {
         var parameters = ContextManager.Current.GetGlobalParameters();
         // The indexer replaces any projectId from the global parameters instead of adding a
         // duplicate key.
         parameters["projectId"] = null;
         parameters.Add("userType", UserType.Customer);
         return parameters;
         }

      protected void Site_DeleteItem(int entityId, object sender, EventArgs e)
         {
         ServiceLocator<ISiteServices>.Instance.Delete(CustomerId, entityId);

         // The cached list is edited in place so it matches the deletion without a reload.
         List<Site> sites = GetSiteList();
         // First throws if the deleted site is not in the cached list.
         Site site = sites.First(s => s.SiteId == entityId);
         sites.Remove(site);

         SiteList.ReDataBind();
         }

      protected List<CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow> SubjectVariableGroups_GetData()
         {
         // Turns the cached typed data table into a list of its rows.
         return DataCache.GetCachedObject<int, CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupDataTable>(
            CymeVik.Web.UI.DataLoaders.VariableGroupsDataLoaders.GetSubjectVariableGroups).ToList();
         }

      protected void User_DeleteItem(int entityId, object sender, EventArgs e)
         {
         UserManager.Delete(entityId);
         List<User> userList = DataCache.GetCachedObject<int, List<User>>(UsersDataLoaders.GetUsersForCustomer); 
                     
         // RemoveAll does nothing if the user is not in the cached list.
         userList.RemoveAll(u => u.UserId == entityId);

         UserList.ReDataBind();
         }

      protected void SubjectVariableGroups_ClearData()
         {
         // Dropping the cached entry makes the next data request load the groups again.
         DataCache.Remove(VariableGroupsDataLoaders.GetSubjectVariableGroups);
         }
        
      private List<Site> GetSiteList()
         {
         // Sites are loaded once and kept under a fixed cache key.
         if (!DataCache.Contains("SystemSetupSiteList"))
            {
            var sites = ServiceLocator<ISiteServices>.Instance.GetSites(CustomerId);
            DataCache.AddCachedObject("SystemSetupSiteList", sites);
            }
         return DataCache.GetCachedObject<List<Site>>("SystemSetupSiteList");
         }
      }
