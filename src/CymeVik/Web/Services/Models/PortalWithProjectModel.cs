/*
 * Extends the portal model with a nested project model, leaving the portal and its creatable
 * non-fixed intervals to the base class.
 */
using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Core.Value;

namespace CymeVik.Web.Services.Models
{
    public class PortalWithProjectModel : PortalModel
    {
        public ProjectModel Project { get; set; }

        #region Initialization

        public PortalWithProjectModel(Portal portal, List<IInterval> creatableNonFixed, ProjectValue project)
            : base(portal, creatableNonFixed)
        {
            Project = new ProjectModel(project);
        }

        #endregion
    }
}
