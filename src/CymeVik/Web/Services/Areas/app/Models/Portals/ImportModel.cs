/*
 * Form model for an import: a required code, a target site chosen from SiteListItems, an optional
 * new name, a project id and the uploaded file. SiteId arrives as the selected list value, which
 * is a string.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.Services.Areas.app.Models.Portals
{
    public class ImportModel : FormModelBase
    {
        [Required]
        public string Code { get; set; }

        public bool Boolean { get; set; }

        public string NewName { get; set; }

        public int ProjectId { get; set; }

        [Required]
        public string SiteId { get; set; }

        /// <summary>
        /// Converted through TypeConvert on every read rather than stored, so it always reflects
        /// the current SiteId.
        /// </summary>
        public int SiteIdInt
        {
            get { return TypeConvert.ChangeType<int>(SiteId); }
        }
        public IEnumerable<SelectListItem> SiteListItems { get; set; }

        public HttpPostedFileBase ImportFile{ get; set; }
    }
}
