using System;
using System.Data.Linq;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response Model for a created entity: its new id, with the last update date or the
    /// row version to send back on later updates.
    /// </summary>
    public class NewEntityModel
    {
        public int Id { get; set; }

        public DateTime? LastUpdateDate { get; set; }

        public Binary Version { get; set; }

        public NewEntityModel()
        {
        }

        public NewEntityModel(int id, DateTime? lastUpdateDate)
        {
            Id = id;
            LastUpdateDate = lastUpdateDate;
        }

        public NewEntityModel(int id, Binary version)
        {
            Id = id;
            Version = version;
        }
    }
}
