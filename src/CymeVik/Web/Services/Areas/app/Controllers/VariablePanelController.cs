/*
 * Serves generated JavaScript for expressions and variable groups, using change-tracker timestamps
 * as ETags. Each action reads a last-changed time, builds an ETag from it and calls
 * ResponseUtils.SetCacheParameters. Only when that call returns true does it build the script with
 * ScriptConsolidator and return it as UTF-8 text/javascript; otherwise it returns null. The
 * interval and variable-group actions first check that their customer, project and optional
 * interval ids form a valid composite key, throwing if not.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.ChangeTrackers;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Web.UI.Utils;
using System.Web.Mvc;
using System.Text;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class VariablePanelController : Controller
    {
        public ActionResult ProjectSubjectExpressionScript(int projectIdRaw)
        {
            DateTime lastChanged = ProjectSubjectExpressionChangeTracker.Instance.GetValue(projectIdRaw);
            string eTag = ResponseUtils.GetETag("SCH", lastChanged);

            if (ResponseUtils.SetCacheParameters(eTag, lastChanged))
            {
                // The customer id is looked up from the cached project only when a script will
                // actually be built.
                int customerIdRaw = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectIdRaw).CustomerId;
                string script = new ScriptConsolidator().GetProjectExpressionScript(customerIdRaw, projectIdRaw, false);
                return File(Encoding.UTF8.GetBytes(script), "text/javascript");
            }

            return null;
        }

        public ActionResult IntervalExpressionScript(int customerIdRaw, int projectIdRaw, int intervalIdRaw)
        {
            // Validation runs before the tracker read, so mismatched ids throw before any cache
            // work or script building.
            VerifyCompositeKey(customerIdRaw, projectIdRaw, intervalIdRaw);

            DateTime lastChanged = IntervalExpressionChangeTracker.Instance.GetValue(intervalIdRaw);
            string eTag = ResponseUtils.GetETag("SCH", lastChanged);

            if (ResponseUtils.SetCacheParameters(eTag, lastChanged))
            {
                string script = new ScriptConsolidator().GetIntervalExpressionScript(customerIdRaw, intervalIdRaw, false);
                return File(Encoding.UTF8.GetBytes(script), "text/javascript");
            }

            return null;
        }

        public ActionResult VariableGroupScript(int projectIdRaw, IList<int> variableGroupIdentities, IList<int> externalVariableGroupIds)
        {
            // The customer id comes from the project itself, so the later check confirms that the
            // project exists under that customer.
            int customerIdRaw = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectIdRaw).CustomerId;
            VerifyCompositeKey(customerIdRaw, projectIdRaw);

            // These are needed due to there being two change trackers of different types
            DateTime subjectAndProjectVariablesLastChanged = SubjectAndProjectVariableChangeTracker.Instance.GetValue(customerIdRaw);
            DateTime projectSubjectAndEncounterVariablesLastChanged = ProjectSubjectAndEncounterVariableChangeTracker.Instance.GetValue(projectIdRaw);
            // Takes the later of the two timestamps, so a change seen by either tracker alters the
            // ETag; for example, 10:00 and 10:05 give 10:05.
            DateTime lastChanged = subjectAndProjectVariablesLastChanged > projectSubjectAndEncounterVariablesLastChanged ? subjectAndProjectVariablesLastChanged : projectSubjectAndEncounterVariablesLastChanged;
            string eTag = ResponseUtils.GetETag("SCH", lastChanged);

            if (ResponseUtils.SetCacheParameters(eTag, lastChanged))
            {
                // The script depends only on the two id lists; the project id is used just for
                // validation and timestamps.
                string script = new ScriptConsolidator().GetVariableGroupScript(variableGroupIdentities, externalVariableGroupIds, false);
                return File(Encoding.UTF8.GetBytes(script), "text/javascript");
            }

            return null;
        }

        protected void VerifyCompositeKey(int customerId, int projectId, int? intervalId = null)
        {
            // Keys are the enum name plus "Id", such as "CustomerId", stored case-insensitively;
            // the interval entry is added only when an interval id is given.
            IDictionary<string, int?> entityIds = CollectionUtils.CreateCaseInsensitiveDictionary<int?>();
            entityIds.Add(EntityType.Customer + "Id", customerId);
            entityIds.Add(EntityType.Project + "Id", projectId);
            if (intervalId != null) entityIds.Add(EntityType.Interval + "Id", intervalId.Value);
            
            string errors = ServiceLocator<IEntityServices>.Instance.IsCompositeKeyValid(entityIds, true, false);

            // Any non-empty error text from the key check becomes a generic exception prefixed
            // "Not Found:".
            if (!string.IsNullOrEmpty(errors))
            {
                throw new Exception("Not Found: " + errors);
            }
        }
    }
}
