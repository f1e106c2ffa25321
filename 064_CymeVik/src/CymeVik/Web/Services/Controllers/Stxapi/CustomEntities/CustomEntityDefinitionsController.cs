/*
 * Read-only endpoints for custom entity definitions, which are served from Interval objects. A
 * single definition is fetched by id, while the list takes all of a project's intervals and keeps
 * those whose IntervalType is CustomEntity. Both endpoints use LastUpdateDate for the ETag and
 * build response models only when the tag reports Expired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Business.Intervals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Security;
using CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities;
using CymeVik.Web.Services.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.CustomEntities
{
    public class CustomEntityDefinitionsController : ApiController
    {
        [CymeVikAuthorize2(EntityType.CustomEntityDefinition, AccessLevel.Read)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/custom-entity-definitions/{customEntityDefinitionId}")]
        public ETagResponseMessage<CustomEntityDefinitionModel> Get(int customerId, int projectId, int customEntityDefinitionId)
        {
            Interval customEntityDefinition = ServiceLocator<IIntervalServices>.Instance.Get(customerId, projectId, customEntityDefinitionId, true);
            // A missing definition gets a response built from the request alone, with no tag and
            // no data set.
            if (customEntityDefinition == null)
            {
                return new ETagResponseMessage<CustomEntityDefinitionModel>(Request);
            }

            DateTime etag = customEntityDefinition.LastUpdateDate;

            // Unlike the list, no count is passed, so the tag here rests on the date alone.
            ETagResponseMessage<CustomEntityDefinitionModel> response = new ETagResponseMessage<CustomEntityDefinitionModel>(Request, etag);
            if (response.Expired)
            {
                response.SetData(new CustomEntityDefinitionModel(customEntityDefinition));
            }
            
            return response;
        }

        [CymeVikAuthorize2(EntityType.CustomEntityDefinition, AccessLevel.Read)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/custom-entity-definitions")]
        public ETagResponseMessage<IEnumerable<CustomEntityDefinitionModel>> GetList(int projectId)
        {
            // The service returns every interval of the project, and custom entity definitions are
            // filtered out in memory. customerId in the route is not bound or used here.
            List<Interval> customEntityDefinitions = ServiceLocator<IIntervalServices>.Instance.GetList(projectId, true).Where(i => i.IntervalType == IntervalType.CustomEntity).ToList();

            // The newest update across all definitions, with the number of definitions, serves as
            // the list tag. With no definitions the date is MinValue, so an empty list still gets a stable tag.
            DateTime etag = customEntityDefinitions.Count == 0 ? DateTime.MinValue : customEntityDefinitions.Max(i => i.LastUpdateDate);

            ETagResponseMessage<IEnumerable<CustomEntityDefinitionModel>> response = new ETagResponseMessage<IEnumerable<CustomEntityDefinitionModel>>(Request, etag, customEntityDefinitions.Count);
            if (response.Expired)
            {
                // Select is lazy, so each model is built only when the data is enumerated, not at
                // this line.
                IEnumerable<CustomEntityDefinitionModel> data = customEntityDefinitions.Select(i => new CustomEntityDefinitionModel(i));
                response.SetData(data);
            }
                                 
            return response;
        }
    }
}
