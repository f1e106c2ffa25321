/*
 * Response model reporting either the last update date or the binary version of an updated entity.
 */
using System;
using System.Data.Linq;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response Model for the Updated Entity.
    /// </summary>
    public class UpdatedEntityModel
    {
        public DateTime LastUpdateDate { get; set; }

        public Binary Version { get; set; }

        public UpdatedEntityModel()
        {
        }

        /// <summary>
        /// Sets only the date, so Version stays null.
        /// </summary>
        public UpdatedEntityModel(DateTime lastUpdateDate)
        {
            LastUpdateDate = lastUpdateDate;
        }

        /// <summary>
        /// Sets only Version, so LastUpdateDate stays DateTime.MinValue.
        /// </summary>
        public UpdatedEntityModel(Binary version)
        {
            Version = version;
        }
    }
}
