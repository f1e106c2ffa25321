/*
 * Serves the customer routes: delete, read one, list, create and update. Each route hands the work
 * to the ICustomerServices instance from ServiceLocator. The two read routes also decide how much
 * of each CustomerModel the caller may see. Get asks ValidateGetPermissions whether to apply the
 * Public censor strategy. GetList uses the current principal's security context to pick which
 * customer ids to load and which of them come back uncensored. Both reads return dictionaries from
 * ModelCensor.Create rather than the models themselves. Create and update convert the posted model
 * to a business object and save it under the current user id.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Customers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Core;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using CymeVik.Common.Core.Entities;
using Customer = CymeVik.Business.Customers.Customer;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class CustomersController : ApiController
    {
        [CymeVikAuthorize(UserPermission.EditCustomers)]
        [Route("customers/{customerId:int}")]
        public void Delete(int customerId)
        {
            ServiceLocator<ICustomerServices>.Instance.Delete(customerId);
        }

        /// <summary>
        /// Caller may have no security context; ValidateGetPermissions handles that case itself.
        /// </summary>
        [CymeVikAuthorize2(AuthorizeThread = true, AllowAuthorizeToFail = true, ValidateCompositeKey = true, ValidatePermission = false)]
        [Route("customers/{customerId:int}")]
        public IDictionary<string, object> Get(int customerId)
        {
            // True means the customer is returned with the Public strategy; false means no
            // censoring. The helper throws instead of returning when no access rule and no
            // anonymous data entry project applies.
            var publicTermsDisplay = ValidateGetPermissions(customerId);

            var customer = new CustomerModel(ServiceLocator<ICustomerServices>.Instance.GetCustomer(customerId));
            var strategy = publicTermsDisplay ? ModelCensor.CensorStrategy.Public : ModelCensor.CensorStrategy.None;

            return ModelCensor.Create(customer, strategy);
        }

        /// <summary>
        /// Lists customers, optionally narrowed to the assignable ones or to those of one user,
        /// then censors them per customer.
        /// </summary>
        [CymeVikAuthorize(UserPermission.ViewCustomers, UserPermission.EditCustomers)]
        [Route("customers")]
        public IEnumerable<IDictionary<string, object>> GetList(int? userId = null, bool? assignable = null)
        {
            var principal = CymeVikPrincipal.Current;
            var isSubject = principal.SecurityContext.IsSubject;
            var hasUnrestrictedAccess = principal.SecurityContext.HasPermissions(permission: UserPermission.EditCustomers);
            var hasAllCustomerAccess = principal.SecurityContext.AllCustomerAccess;
            // EditCustomers or all-customer access lifts every per-customer restriction, so no
            // censoring is applied and role assignments are not consulted.
            var ignoreSubject = hasUnrestrictedAccess || hasAllCustomerAccess;
            // Stays null unless the assignable or userId filter applies; null selects one of the
            // other loading branches below.
            IList<int> filteredCustomerIds = null;
            IList<int> notCensoredCustomerIds = null;

            
            // Rejects the request before any lookup; for example assignable=false, or assignable
            // together with userId, throws.
            ValidateGetListParametersAreConsistent(assignable, isSubject, userId);
            
            // With all-customer access the assignable filter is not narrowed here, so the list
            // stays null and the assignable branch below loads customers with a null id list.
            if (assignable.HasValue && !hasAllCustomerAccess)
            {
                filteredCustomerIds = principal.SecurityContext.AssignableCustomerIds.ToList();
            }

            if (userId.HasValue)
            {
                // Keeps the user's customers, restricted to the ids already in filteredCustomerIds
                // when that list exists; when it is null, the ?? true keeps every customer of the
                // user.
                filteredCustomerIds = ServiceLocator<ICustomerServices>.Instance.GetCustomers(userId.Value).Where(uc => filteredCustomerIds?.Any(i => i == uc.EntityId) ?? true).Select(uc => uc.EntityId).ToList();
            }
            
            if (!ignoreSubject)
            {
                // Customer ids the caller holds a role on are shown uncensored. Duplicates from
                // several roles on one customer are collapsed.
                notCensoredCustomerIds = principal.SecurityContext.RoleAssignments.Where(r => r.CustomerId.HasValue).Select(r => r.CustomerId.Value).Distinct().ToList();
            }
            
            
            IEnumerable<Customer> customers;
            // Precedence: an explicit filter wins, then the assignable request, otherwise the
            // role-assignment ids (null when ignoreSubject is set).
            if (filteredCustomerIds != null)
                customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers(filteredCustomerIds);
            else if (assignable.HasValue)
                customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers((IList<int>)null);
            else
                customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers(notCensoredCustomerIds);

            // A subject gets an empty list, so every customer is censored, none exempt.
            var roleAssignmentCustomerIds = isSubject ? Array.Empty<int>() : notCensoredCustomerIds;

            return CreateCensoredResult(!ignoreSubject, isSubject, customers, roleAssignmentCustomerIds);
        }

        [CymeVikAuthorize(UserPermission.EditCustomers)]
        [Route("customers/")]
        public NewEntityModel Post(CustomerModel customer)
        {
            var updatedCustomer = customer.ToBusinessObject();

            // The business object is saved under the current user's id; its CustomerId and
            // LastUpdateDate are read back afterwards for the response.
            ServiceLocator<ICustomerServices>.Instance.Update(CymeVikPrincipal.Current.UserId, updatedCustomer, true);

            return new NewEntityModel(updatedCustomer.CustomerId, updatedCustomer.LastUpdateDate);
        }

        [CymeVikAuthorize(UserPermission.EditCustomers)]
        [Route("customers/{customerId:int}")]
        public UpdatedEntityModel Put(int customerId, CustomerModel customer)
        {
            // The route id overrides any id in the body, so the update always targets the
            // addressed customer.
            customer.Id = customerId;
            var updatedCustomer = customer.ToBusinessObject();

            ServiceLocator<ICustomerServices>.Instance.Update(CymeVikPrincipal.Current.UserId, updatedCustomer, true);

            return new UpdatedEntityModel(updatedCustomer.LastUpdateDate);
        }
        
        /// <summary>
        /// Builds censored dictionaries. No censoring when not needed. Otherwise customers whose id
        /// is in notCensoredCustomerIds get strategy None and the rest get the restrictive
        /// strategy. Example: models 1, 2, 3 with notCensoredCustomerIds [2] returns customer 2
        /// uncensored first, then customers 1 and 3 censored. Input order is kept only within each
        /// group.
        /// </summary>
        private static IEnumerable<IDictionary<string, object>> CreateCensoredResult(bool needCensoring, bool isSubject, IEnumerable<Customer> customers, IList<int> notCensoredCustomerIds)
        {
            var models = customers.Select(customer => new CustomerModel(customer)).ToList();

            if (!needCensoring)
            {
                return ModelCensor.Create(models, ModelCensor.CensorStrategy.None);
            }

            // Subjects see the Public view, other restricted users the Private view.
            var restrictiveStrategy = isSubject ? ModelCensor.CensorStrategy.Public : ModelCensor.CensorStrategy.Private;

            // With no exempt ids (null or empty) the whole list takes the restrictive strategy.
            if (notCensoredCustomerIds == null || !notCensoredCustomerIds.Any())
            {
                return ModelCensor.Create(models, restrictiveStrategy);
            }

            var notProjectCustomers = models.Where(c => notCensoredCustomerIds.Any(r => r == c.Id));
            var projectCustomers = models.Where(c => notCensoredCustomerIds.All(r => r != c.Id));
            var updatedModels = ModelCensor.Create(notProjectCustomers, ModelCensor.CensorStrategy.None).ToList();
            var censoredModels = ModelCensor.Create(projectCustomers, restrictiveStrategy);
            
            // Uncensored entries come first and censored ones are appended after them.
            updatedModels.AddRange(censoredModels);

            return updatedModels;
        }

        /// <summary>
        /// Throws a plain Exception for inconsistent GetList query parameters. Only runs checks
        /// when assignable is supplied, so a request without it always passes.
        /// </summary>
        private static void ValidateGetListParametersAreConsistent(bool? assignable, bool isSubject, int? userId)
        {
            if (assignable.HasValue)
            {
                if (!assignable.Value)
                {
                    throw new Exception("If 'assignable' is set, the value must be 'true'");
                }
                if (isSubject)
                {
                    throw new Exception("Cannot set value for 'assignable' if user is subject.");
                }
                if (userId.HasValue)
                {
                    throw new Exception("Cannot set value for both 'assignable' and 'userId'.");
                }
            }
        }
        
        /// <summary>
        /// Returns whether Get should apply Public censoring. The order of checks matters.
        /// EditCustomers returns false, meaning full view. EditCustomerPublicTerms on this customer
        /// returns true only for subjects. Anyone else, including a caller with no security
        /// context, gets the Public view only if the customer has an anonymous data entry project;
        /// without one an UnableToAuthenticate error is thrown.
        /// </summary>
        private static bool ValidateGetPermissions(int customerId)
        {
            // Current principal may be absent, so the null-conditional leaves securityContext null
            // and falls through to the anonymous check.
            var securityContext = CymeVikPrincipal.Current?.SecurityContext;
            if (securityContext != null)
            {
                if (securityContext.HasAnyAccess(
                    permissions: UserPermission.EditCustomers))
                {
                    return false;
                }

                if (securityContext.HasAnyAccess(
                    stxData: true,
                    customerId: customerId,
                    permissions: UserPermission.EditCustomerPublicTerms))
                {
                    return securityContext.IsSubject;
                }
            }
            if (!ServiceLocator<ICustomerServices>.Instance.HasAnonymousDataEntryProject(customerId))
            {
                throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());
            }

            return true;
        }
    }
}
