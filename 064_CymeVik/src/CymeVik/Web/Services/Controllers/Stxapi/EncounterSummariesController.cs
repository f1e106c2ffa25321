/*
 * Lists an encounter summary for each encounter of a subject within a project; the controller is
 * marked obsolete in favour of ScheduledEncounter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Encounters;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;


namespace CymeVik.Web.Services.Controllers.Stxapi
{
  [Obsolete("Migrate to using a ScheduledEncounter instead")]
  public class EncounterSummariesController:ApiController
  {
    [CymeVikAuthorize(
      UserPermission.AccessOwnDataViewData, UserPermission.AccessChildSiteSubjectDataViewData, UserPermission.AccessAllDataViewData,
      UserPermission.AccessChildCustomerDataViewData, UserPermission.DataEntryOwnData, UserPermission.DataEntryChildSiteSubjectData,
      UserPermission.DataEntryChildCustomerData)]
    [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounter-summaries")]
    public IEnumerable<EncounterSummaryModel> GetList(int customerId, int projectId, int subjectId)
    {
      // Encounters and display variable values are each read once for the project and subject.
      // Every summary is built from its own encounter plus the same shared values collection.
      var encounters = EncounterManager.SelectListData(projectId, subjectId);
      var values = EncounterManager.GetDisplayVariableValues(projectId, subjectId);
      // ToList builds every summary before the action returns, so a failure in the model
      // constructor surfaces inside this action rather than during serialization.
      return encounters.Select(v => new EncounterSummaryModel(v, values)).ToList();
    }
  }
}
