using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace CymeVik.Web.App._mvc.Models
{
    /// <summary>
    /// Query Model
    /// </summary>
    public class QueryModel
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [Remote("NameAvailable", "Query")]
        [Required]
        public string Name { get; set; }
    }
}
