/*
 * Carries a project's id, customer, name and whether subject names are shown, copied from a
 * ProjectValue for the portal API.
 */
using CymeVik.Core.Value;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiProjectModel 
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public string Name { get; set; }
        public bool ShowSubjectName { get; set; }
        public ApiProjectModel(ProjectValue project)
        {
            this.Id = project.ProjectId;
            this.CustomerId = project.CustomerId;
            this.Name = project.ProjectName;
            this.ShowSubjectName = project.IsSubjectNameShown;
        }
    }
}
