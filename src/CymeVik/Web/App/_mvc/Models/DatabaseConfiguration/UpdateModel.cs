using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Config;

namespace CymeVik.Web.App._mvc.Models.DatabaseConfiguration
{
    /// <summary>
    /// Model for accessing data when updating the Data Source for a CymeVik application
    /// </summary>
    public class UpdateModel
    {
        /// <summary>
        /// Connection string for the database
        /// </summary>
        [Required, Display(Name = "Connection String")]
        public string ConnectionString { get; set; }

        /// <summary>
        /// Empty contructor for serialization
        /// </summary>
        public UpdateModel()
        {
        }

        /// <summary>
        /// Prefills the form with the connection string currently in settings. The settings
        /// argument must not be null.
        /// </summary>
        public UpdateModel(CymeVikSettings settings)
        {
            ConnectionString = settings.DbConnectionString;
        }
    }
}
