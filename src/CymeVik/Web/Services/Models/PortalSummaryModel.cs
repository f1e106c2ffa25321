/*
 * Copies a portal's id, code, name and description into a short list entry; the parameterless
 * constructor leaves them at their defaults for serialisers.
 */
using CymeVik.Business.Portals;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// A portal's id, code and name, for lists.
    /// </summary>
    public class PortalSummaryModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public PortalSummaryModel()
        {
        }

        public PortalSummaryModel(Portal portal)
        {
            Id = portal.PortalId;
            Code = portal.Code;
            Name = portal.Name;
            Description = portal.Description;
        }
    }
}
