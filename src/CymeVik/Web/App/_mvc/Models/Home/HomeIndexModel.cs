using System.Collections.Generic;
using CymeVik.Web.App._mvc.Models.Entities;

namespace CymeVik.Web.App._mvc.Models.Home
{
    /// <summary>
    /// Model for accessing data on the Home/Index
    /// </summary>
    public class HomeIndexModel
    {
        /// <summary>
        /// Projects to show in the user's available projects
        /// </summary>
        public IEnumerable<ProjectValue> Projects { get; private set; }

        /// <summary>
        /// The sequence is stored as given and is neither copied nor checked for null.
        /// </summary>
        public HomeIndexModel(IEnumerable<ProjectValue> projects)
        {
            Projects = projects;
        }
    }
}
