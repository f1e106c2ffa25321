/*
 * Exposes customer-scoped HTTP endpoints to read, list, create, update and delete medications,
 * resolving the medication service through the service locator on each call. Delete, Get and Put
 * first confirm that the stored medication belongs to the customer in the route. GetList filters
 * one customer's medications by free text and returns them as search results. Post and Put share
 * Save, which converts the incoming model and hands it to the service's Update.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Medications;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Text;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using Enums = CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class MedicationsController : ApiController
    {
        [CymeVikAuthorize(Enums.UserPermission.ManageMedications)]
        [Route("customers/{customerId:int}/medications/{medicationId:int}")]
        public void Delete(int customerId, int medicationId)
        {
            // The ownership check runs before the delete, so an id belonging to another customer
            // is rejected before anything is removed.
            ValidateCustomer(customerId, medicationId);
            ServiceLocator<IMedicationServices>.Instance.Delete(medicationId);
        }

        [CymeVikAuthorize(new[] {Enums.UserPermission.ManageMedications, Enums.UserPermission.ManageSubjectEntryInfo,
                                   Enums.UserPermission.ManageReadOnlySubjectEntry}, RequireProject = false)]
        [Route("customers/{customerId:int}/medications/{medicationId:int}")]
        public MedicationModel Get(int customerId, int medicationId)
        {
            ValidateCustomer(customerId, medicationId);
            var cvm = new MedicationModel(ServiceLocator<IMedicationServices>.Instance.Get(medicationId));
            return cvm;
        }

        [CymeVikAuthorize(new[] { Enums.UserPermission.ManageMedications, Enums.UserPermission.ManageSubjectEntryInfo,
                                   Enums.UserPermission.ManageReadOnlySubjectEntry }, RequireProject = false)]
        [Route("customers/{customerId:int}/medications")]
        public SearchResultsModel<MedicationModel> GetList(int customerId, string query, [FromUri]PagingParametersModel pagingParameters)
        {
            // The list is fetched by customer id directly, so no per-medication ownership check is
            // needed here.
            var medications = ServiceLocator<IMedicationServices>.Instance.GetAllForCustomer(customerId);
            IEnumerable<Medication> filtered;
            if (string.IsNullOrEmpty(query))
            {
                filtered = medications;
            }
            else
            {
                // One searcher is built per request and reused for every medication; a medication
                // is kept when any of the four text fields matches.
                var searcher = new TextSearcher(query, false);
                filtered = medications.Where(v=>
                                              searcher.IsMatch(v.Description) || searcher.IsMatch(v.DataExportName) ||
                                              searcher.IsMatch(v.GenericName) || searcher.IsMatch(v.TradeName));
            }

            // Where is deferred, so the filtering and conversion to models run only when Create
            // enumerates the sequence.
            var result = SearchResultsModel.Create(Request, filtered.Select(v=>new MedicationModel(v)), 500);
            return result;
        }

        [CymeVikAuthorize(Enums.UserPermission.ManageMedications)]
        [Route("customers/{customerId:int}/medications")]
        public MedicationModel Post(MedicationModel model)
        {
            // A null id makes Save build a new medication; with no stored record yet, there is no
            // ownership check.
            return Save(null, model);
        }

        [CymeVikAuthorize(Enums.UserPermission.ManageMedications)]
        [Route("customers/{customerId:int}/medications/{medicationId:int}")]
        public MedicationModel Put(int customerId, int medicationId, MedicationModel model)
        {
            ValidateCustomer(customerId, medicationId);
            return Save(medicationId, model);
        }

        private static MedicationModel Save(int? medicationId, MedicationModel model)
        {
            // True only for Put, which supplies the route id; Post passes null.
            var existingMedication = medicationId.HasValue;
            var medication = model.ToBusinessObject(existingMedication, medicationId);
            ServiceLocator<IMedicationServices>.Instance.Update(medication);
            var result = new MedicationModel(medication);
            return result;
        }

        private static void ValidateCustomer(int customerId, int medicationId)
        {
            // A missing medication makes the left side null, which never equals customerId, so it
            // gets the same unauthorized error as a mismatch. For example, medication 7 owned by
            // customer 3, requested under customer 5, throws.
            if (ServiceLocator<IMedicationServices>.Instance.Get(medicationId)?.CustomerId != customerId)
            {
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            }
        }
    }
}
