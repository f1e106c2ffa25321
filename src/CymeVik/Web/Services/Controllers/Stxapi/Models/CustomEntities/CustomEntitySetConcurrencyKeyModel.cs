using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Encounters;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    /// <summary>
    /// The state of every custom entity of a set as the client saw it: one entry per entity, with
    /// its last-update timestamp and whether it was reconciled.
    /// </summary>
    public class CustomEntitySetConcurrencyKeyModel : List<CustomEntitySetConcurrencyKeyModel.Entry>
    {
        public class Entry
        {
            public int CustomEntityId { get; set; }
            public bool Reconciled { get; set; }
            public string LastUpdateDate { get; set; }
        }

        public static CustomEntitySetConcurrencyKeyModel CreateForSet(IEnumerable<CustomEntitySetConcurrencyData> data)
        {
            var key = new CustomEntitySetConcurrencyKeyModel();
            key.AddRange(data.Select(d => new Entry
            {
                CustomEntityId = d.CustomEntityId,
                Reconciled = d.Reconciled,
                LastUpdateDate = d.LastUpdateDate.ToTimestamp()
            }));
            return key;
        }
    }
}
