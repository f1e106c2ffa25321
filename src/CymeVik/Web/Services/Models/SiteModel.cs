using System;
using System.Data.Linq;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// A site of a customer. Version is the row version read with the site; an update sends it
    /// back for the concurrency check.
    /// </summary>
    public class SiteModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public bool IsInUse { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public Binary Version { get; set; }

        public SiteModel()
        {
        }

        public SiteModel(Site site)
        {
            Id = site.SiteId;
            Code = site.SiteCode;
            Name = site.SiteName;
            Description = site.Description;
            Address = site.Address;
            IsInUse = site.IsInUse;
            LastUpdateDate = site.LastUpdateDate;
            Version = site.RowVersion;
        }

        /// <summary>
        /// A new site: no id yet.
        /// </summary>
        public Site ToBusinessObject(int customerId)
        {
            return new Site
            {
                CustomerId = customerId,
                SiteCode = Code,
                SiteName = Name,
                Description = Description,
                Address = Address
            };
        }

        public Site ToBusinessObject(int customerId, int siteId)
        {
            Site site = ToBusinessObject(customerId);
            site.SiteId = siteId;
            site.RowVersion = Version;
            return site;
        }
    }
}
