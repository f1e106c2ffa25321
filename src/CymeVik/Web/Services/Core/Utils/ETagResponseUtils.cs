/*
 * Builds ETag-aware responses for list endpoints. Modification statistics are read first and fed
 * into an ETagResponseMessage, and a body is attached only when that message reports Expired. The
 * first overload defers loading and conversion through delegates, so unexpired requests never run
 * them. The second overload takes an already built list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using CymeVik.Business.Data.Core;

namespace CymeVik.Web.Services.Core.Utils
{
    public static class ETagResponseUtils
    {
        public static ETagResponseMessage<IEnumerable<TM>> CreateEtagResponse<TM, TB>(HttpRequestMessage request, Func<EntityModificationStatistics> getDataChangeStatistics, Func<IEnumerable<TB>> getData, Func<IEnumerable<TB>, IEnumerable<TM>> convertToModel)
        {
            EntityModificationStatistics modificationStatistics = getDataChangeStatistics();
            DateTime? lastUpdateDate = modificationStatistics.MaxLastUpdateDate;
            // Unlike the other overload, this one passes the entity count into the message
            // alongside the latest update date.
            ETagResponseMessage<IEnumerable<TM>> response = new ETagResponseMessage<IEnumerable<TM>>(request, lastUpdateDate, modificationStatistics.Count);

            if (!response.Expired)
            {
                return response;
            }

            IEnumerable<TB> data = getData();
            var list = convertToModel(data);
            response.SetData(list);
            return response;
        }

        public static ETagResponseMessage<IEnumerable<TM>> CreateEtagResponse<TM>(HttpRequestMessage request, EntityModificationStatistics dataChangeStatistics, IEnumerable<TM> modelList)
        {
            DateTime? lastUpdateDate = dataChangeStatistics.MaxLastUpdateDate;
            ETagResponseMessage<IEnumerable<TM>> response = new ETagResponseMessage<IEnumerable<TM>>(request, lastUpdateDate);

            if (!response.Expired)
            {
                return response;
            }

            // A null or empty list leaves the expired response without data rather than setting an
            // empty body.
            if (modelList == null || !modelList.Any())
            {
                return response;
            }

            response.SetData(modelList);
            return response;
        }
    }
}
