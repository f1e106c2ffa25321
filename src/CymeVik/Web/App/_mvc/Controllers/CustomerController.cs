/*
 * Serves customer pages; List returns one page of customers, sized by the user's items-per-page
 * preference.
 */
using System.Linq;
using System.Web.Mvc;
using CymeVik.Business.Customers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.App._mvc.Controllers
{
    

    public class CustomerController : Controller
    {
        public ActionResult Delete(int entityId)
        {
            return null;
        }

        /// <summary>
        /// Backs grid in Manage Customers
        /// </summary>
        public ActionResult List(int? page, string sort)
        {
            var customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers();

            // The page number is 1-based, and null, zero or negative selects the first page. For
            // example, page 3 with 20 items per page gives pageIndex 2, skips 40 customers and
            // takes the next 20.
            var pageIndex = 0;
            if (page.HasValue && page.Value > 0)
            {
                pageIndex = page.Value - 1;
            }

            var numberOfItemsPerPage = ContextManager.Current.SessionManager.UserPreference.NumberOfItemsPerPage;

            customers = customers.Skip(pageIndex * numberOfItemsPerPage).Take(numberOfItemsPerPage).ToList();

            return PartialView("List", customers);
        }
    }
}
