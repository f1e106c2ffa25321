/*
 * Holds the project id, project name, name-display flag and site id, set together by the
 * constructor.
 */
using System;
using CymeVik.Core.Structures;
using CymeVik.Business.Common;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;

namespace CymeVik.Business.Projects
{
    public class ProjectSiteInformation
    {
        public int ProjectId { get; set; }

        public String ProjectName { get; set; }

        public Boolean ShowNameInformation { get; set; }

        public int SiteId { get; set; }

        /// <summary>
        /// The only constructor, so every instance must be given all four values.
        /// </summary>
        public ProjectSiteInformation(int projectId, string projectName, Boolean showNameInformation, int siteId)
        {
            ProjectId = projectId;
            ProjectName = projectName;
            ShowNameInformation = showNameInformation;
            SiteId = siteId;
        }
    }
}
