/*
 * Administration page listing customers, document space usage, active sessions and all users, with
 * actions to delete customers or users, restart the application and reload the help URL map.
 * Customer and user deletions also remove the item from the cached list and rebind it. Sessions
 * are fetched fresh on every call rather than from the data cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Customers;
using CymeVik.Business.Reports;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using Customer = CymeVik.Business.Customers.Customer;
using User = CymeVik.Business.Security.User;

   public partial class SystemAdministration_Default
      : CymeVik.Web.UI.Core.Pages.BasePage
      {
      
      protected void Page_Load(object sender, EventArgs e)
         {
         
         }

      protected override IDictionary GetDataCacheParameters()
         {
         return ContextManager.Current.GetGlobalParameters();
         }
      
      protected List<Customer> CustomerList_GetData()
         {
         return DataCache.GetCachedObject<List<Customer>>(CustomerDataLoaders.CustomerList);
         }

      protected List<DocumentSpaceUsageReportRow> DocumentSpaceUsage_GetData()
        {
        return DataCache.GetCachedObject<List<DocumentSpaceUsageReportRow>>(ReportDataLoaders.DocumentSpaceUsageList);
        }

      protected void CustomerList_DeleteItem(int entityId, object sender, EventArgs e)
         {
         CustomerManager.DeleteCustomer(entityId);
         List<Customer> customerList = DataCache.GetCachedObject<List<Customer>>(CustomerDataLoaders.CustomerList);
         
         // If the customer is not in the cached list, Find gives null and Remove leaves the list
         // unchanged.
         Customer customer = customerList.Find(c => c.CustomerId == entityId);
         customerList.Remove(customer);

         CustomerList.ReDataBind();
         }

      protected void RestartApplicationButton_Click(object sender, EventArgs e)
        {
        // After the restart, the current user is sent to the logout page.
        SystemUtils.RestartApplication();
        PageLinks.Account.Logout.UrlCreator().Redirect();
        }
      
      protected List<CymeVik.Business.Sessions.Session> SessionList_GetData()
         {
         // Not cached, so each bind shows the current sessions.
         return ServiceLocator<CymeVik.Business.Services.ISessionServices>.Instance.GetList();
         }

      protected List<User> UserList_GetData()
         {
         return DataCache.GetCachedObject<List<User>>(UsersDataLoaders.GetAllUsers);
         }

      protected void ReloadHelpUrlMapButton_Click(object sender, EventArgs e)
         {
         // Rebuilds the help URL map in place, without a restart.
         ApplicationUIContext.HelpUrlMap.Initialize();
         }

      protected void UserList_Delete(int entityId, object sender, EventArgs e)
         {
         UserManager.Delete(entityId);
         List<User> userList = DataCache.GetCachedObject<List<User>>(UsersDataLoaders.GetAllUsers); 
              
         // RemoveAll does nothing if the user was not cached.
         userList.RemoveAll(u => u.UserId == entityId);

         UserList.ReDataBind();
         }

      protected List<BatchLog> BatchLog_GetData()
        {
        return null;
        }
      }
