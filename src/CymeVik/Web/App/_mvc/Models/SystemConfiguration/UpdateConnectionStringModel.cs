/*
 * Form model for editing the database connection string, which is required and displayed with the
 * label "Connection String".
 */
using CymeVik.Business.Config;
using CymeVik.Web.UI.Core.Mvc.Model;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.App._mvc.Models.SystemConfiguration
{
    public class UpdateConnectionStringModel : FormModelBase
    {
        [Required]
        [Display(Name = "Connection String")]
        public string ConnectionString { get; set; }

        /// <summary>
        /// A parameterless constructor lets the MVC model binder create an instance from posted
        /// values, leaving ConnectionString null until it is bound.
        /// </summary>
        public UpdateConnectionStringModel()
        {
        }

        /// <summary>
        /// Prefills the form with the connection string currently held in settings.
        /// </summary>
        public UpdateConnectionStringModel(CymeVikSettings settings)
        {
            ConnectionString = settings.DbConnectionString;
        }
    }
}
