/*
 * Provides Web API create, read, update, delete and list endpoints for customers, mostly limited
 * to Admin, with Get also open to WebservicesUser. Incoming CustomerModels become business objects
 * and are saved through ICustomerServices.Update with the acting user's id and a true flag.
 * Responses return the id and LastUpdateDate read back from the saved object.
 */
using System.Linq;
using System.Collections.Generic;
using System.Web.Http;
using CymeVik.Business.Customers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers
{
    public class CustomersController : ApiController
    {
        [Route("customers/{customerId:int}")]
        [CymeVikAuthorize(UserRole.Admin)]
        public void Delete(int customerId)
        {
            ServiceLocator<ICustomerServices>.Instance.Delete(customerId);
        }

        [Route("customers/{customerId:int}")]
        [CymeVikAuthorize(UserRole.WebservicesUser, UserRole.Admin)]
        public CustomerModel Get(int customerId)
        {
            var bo = ServiceLocator<ICustomerServices>.Instance.GetCustomer(customerId);
            return new CustomerModel(bo);
        }

        [Route("customers/")]
        [CymeVikAuthorize(UserRole.Admin)]
        public IEnumerable<CustomerModel> GetList()
        {
            var businessObjects = ServiceLocator<ICustomerServices>.Instance.GetCustomers();

            // ToList builds all the models at once, so the list is fixed before serialization.
            return businessObjects.Select(customer => new CustomerModel(customer)).ToList();
        }

        [Route("customers/")]
        [CymeVikAuthorize(UserRole.Admin)]
        public NewEntityModel Post(CustomerModel customer)
        {
            var customerBO = customer.ToBusinessObject();

            var customerServices = ServiceLocator<ICustomerServices>.Instance;
            // Post and Put make the same Update call; they differ only in that Put first sets the
            // id from the route.
            customerServices.Update(CymeVikPrincipal.Current.UserId, customerBO, true);

            // CustomerId and LastUpdateDate are read from customerBO after Update, so the response
            // carries whatever Update left on it.
            return new NewEntityModel(customerBO.CustomerId, customerBO.LastUpdateDate);
        }

        [Route("customers/{customerId:int}")]
        [CymeVikAuthorize(UserRole.Admin)]
        public UpdatedEntityModel Put(int customerId, CustomerModel customer)
        {
            // The route id replaces any id in the body before conversion.
            customer.Id = customerId;
            var customerBO = customer.ToBusinessObject();

            var customerServices = ServiceLocator<ICustomerServices>.Instance;
            customerServices.Update(CymeVikPrincipal.Current.UserId, customerBO, true);

            return new UpdatedEntityModel(customerBO.LastUpdateDate);
        }
    }
}
