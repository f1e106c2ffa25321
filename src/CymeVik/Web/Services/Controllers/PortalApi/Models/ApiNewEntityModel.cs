/*
 * Response returned after an entity is created, giving its Id together with either a last update
 * date or a row version.
 */
using CymeVik.Common.Core.Encryption;
using System;
using System.Data.Linq;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiNewEntityModel
    {
        public int? Id { get; set; }
        public DateTime? LastUpdateDate { get; set; }
        public Binary Version { get; set; }

        public ApiNewEntityModel(){}
        /// <summary>
        /// Each constructor fills one of LastUpdateDate and Version and leaves the other null.
        /// </summary>
        public ApiNewEntityModel(int id, DateTime lastUpdateDate)
        {
            this.Id = id;
            this.LastUpdateDate = lastUpdateDate;
        }

        public ApiNewEntityModel(int id, Binary version)
        {
            this.Id = id;
            this.Version = version;
        }
    }
}
