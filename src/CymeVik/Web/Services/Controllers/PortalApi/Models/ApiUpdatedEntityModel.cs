/*
 * Describes the result of an update as either a timestamp or a row version. Each one-argument
 * constructor sets one of them and leaves the other at its default, DateTime.MinValue or null.
 */
using System;
using System.Data.Linq;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiUpdatedEntityModel
    {
        public DateTime LastUpdateDate { get; set; }
        public Binary Version { get; set; }

        public ApiUpdatedEntityModel()
        {
        }

        public ApiUpdatedEntityModel(DateTime lastUpdateDate)
        {
            LastUpdateDate = lastUpdateDate;
        }

        public ApiUpdatedEntityModel(Binary version)
        {
            Version = version;
        }
    }
}
