/*
 * Answers a GET for the password and multi-factor rules that apply to an account, drawn from every
 * customer the account belongs to. Get works out whether the caller is a subject, whether the
 * target account is a subject, and whether it is a service account. It then loads the account's
 * customers and hands all four to CreateModel. CreateModel combines the customers' password
 * settings into one aggregate rule set and, for each rule in force, lists the customers that
 * impose it. Every list goes through ModelCensor with a strategy chosen by the caller's kind.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Customers;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Http;
using CymeVik.Data;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using Customer = CymeVik.Business.Customers.Customer;


namespace CymeVik.Web.Services.Controllers.Stxapi
{
  public class AccountSecurityRulesController : ApiController
  {
    [CymeVikAuthorize(
      UserPermission.ManageOwnAccountSettings, UserPermission.ManageAuthenticationSettingsForChildUsers,
      UserPermission.ManageChildCustomers,
      UserPermission.ManageAuthenticationSettings, UserPermission.ManageAllAccountSettings,
      UserPermission.ManageAccountSettingsForChildUsers)]
    [Route("accounts/{userId:int}/security-rules")]
    public AccountSecurityRuleModel Get(int userId)
    {
      // When the caller is a subject, no user record is loaded, and the target is treated as a
      // subject that is not a service account. Otherwise the user is fetched by userId to read its
      // type and service-account flag.
      var callerIsSubject = CymeVikPrincipal.Current.SecurityContext.IsSubject;
      var user = callerIsSubject ? (User) null : ServiceLocator<IUserServices>.Instance.Get(userId, false);
      var targetIsSubject = callerIsSubject || user.UserType == UserType.Subject;
      var isServiceAccount = !callerIsSubject && user.IsServiceAccount;

      // Customer ids are collected first and then loaded again by id, so CreateModel works on the
      // objects returned by the id-based lookup.
      var customerIds = ServiceLocator<ICustomerServices>.Instance.GetCustomers(userId).Select(c => c.EntityId).ToList();
      var customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers(customerIds);

      return CreateModel(callerIsSubject, targetIsSubject, isServiceAccount, customers);
    }

    private static AccountSecurityRuleModel CreateModel(bool callerIsSubject, bool targetIsSubject, bool isServiceAccount, IList<Customer> customers)
    {
      // Subject callers get the CensorCustomers strategy for every customer list below; anyone
      // else gets None.
      var censorStrategy = callerIsSubject ? ModelCensor.CensorStrategy.CensorCustomers : ModelCensor.CensorStrategy.None;

      var rules = new List<PasswordRules>();
      var anyMfaRequired = false;
      foreach (var customer in customers)
      {
        var mfaRequired = targetIsSubject ? customer.SubjectMultiFactorAuthenticationRequired : customer.UserMultiFactorAuthenticationRequired;
        // For service accounts this resets to false on every pass, so they never report
        // multi-factor as required. For other accounts it turns true once any customer requires it
        // for the target's kind (subject or user), and it stays true.
        anyMfaRequired = !isServiceAccount && (anyMfaRequired || mfaRequired);

        var rule = new PasswordRules
        {
          MinimumLength = customer.MinimumPasswordLength,
          RequiresLowerCase = customer.PasswordRequiresLowerCase,
          RequiresUpperCase = customer.PasswordRequiresUpperCase,
          RequiresNumber = customer.PasswordRequiresNumber,
          RequiresSymbol = customer.PasswordRequiresSymbol
        };
        rules.Add(rule);
      }

      var noCustomers = Enumerable.Empty<IDictionary<string, object>>();

      // PasswordRules.Aggregate combines the rules, and each customer list below keeps the
      // customers whose own setting equals the aggregated value. For example, if two customers
      // demand lengths 8 and 12 and the aggregate comes out as 12, only the second is listed.
      var aggregatedRules = PasswordRules.Aggregate(rules);
      // Multi-factor and each boolean rule get an empty customer list when not required, but the
      // minimum-length list is always built. The multi-factor list filters on the subject flag or
      // the user flag to match the target's kind.
      return new AccountSecurityRuleModel
      {
        MultiFactorAuthenticationRequired = anyMfaRequired,
        MultiFactorAuthenticationRequiredCustomers = !anyMfaRequired ? noCustomers : CreateCensoredCustomerList(customers.Where(c => targetIsSubject && c.SubjectMultiFactorAuthenticationRequired || !targetIsSubject && c.UserMultiFactorAuthenticationRequired), censorStrategy),

        MinimumPasswordLength = aggregatedRules.MinimumLength,
        MinimumPasswordLengthCustomers = CreateCensoredCustomerList(customers.Where(c => c.MinimumPasswordLength == aggregatedRules.MinimumLength), censorStrategy),

        PasswordRequiresLowerCase = aggregatedRules.RequiresLowerCase,
        PasswordRequiresLowerCaseCustomers = !aggregatedRules.RequiresLowerCase ? noCustomers : CreateCensoredCustomerList(customers.Where(c => c.PasswordRequiresLowerCase == aggregatedRules.RequiresLowerCase), censorStrategy),

        PasswordRequiresUpperCase = aggregatedRules.RequiresUpperCase,
        PasswordRequiresUpperCaseCustomers = !aggregatedRules.RequiresUpperCase ? noCustomers : CreateCensoredCustomerList(customers.Where(c => c.PasswordRequiresUpperCase == aggregatedRules.RequiresUpperCase), censorStrategy),

        PasswordRequiresNumber = aggregatedRules.RequiresNumber,
        PasswordRequiresNumberCustomers = !aggregatedRules.RequiresNumber ? noCustomers : CreateCensoredCustomerList(customers.Where(c => c.PasswordRequiresNumber == aggregatedRules.RequiresNumber), censorStrategy),

        PasswordRequiresSymbol = aggregatedRules.RequiresSymbol,
        PasswordRequiresSymbolCustomers = !aggregatedRules.RequiresSymbol ? noCustomers : CreateCensoredCustomerList(customers.Where(c => c.PasswordRequiresSymbol == aggregatedRules.RequiresSymbol), censorStrategy)
      };
    }

    /// <summary>
    /// Projects each customer to its id and name, and lets ModelCensor shape the entries by the
    /// given strategy.
    /// </summary>
    private static IEnumerable<IDictionary<string, object>> CreateCensoredCustomerList(IEnumerable<Customer> customers, ModelCensor.CensorStrategy censorStrategy)
    {
      return ModelCensor.Create(customers.Select(c => new AccountSecurityRuleModel.SecurityRuleCustomerModel { Id = c.CustomerId, Name = c.CustomerName}), censorStrategy);
    }
  }
}
