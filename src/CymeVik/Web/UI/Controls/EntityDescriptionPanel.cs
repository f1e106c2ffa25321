/*
 * Shows an entity's description by passing its UIEntityType to the inherited item description
 * panel at render time, with the resource type forced to Entity.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls;

namespace CymeVik.Web.UI.Controls
{
    /// <summary>
    /// Used for entities in the appsettings/entities.aspx page.
    /// </summary>
    public class EntityDescriptionPanel : ItemDescriptionPanel
    {
        /// <summary>
        /// Kept in ViewState so it survives postbacks; it reads null until it is set.
        /// </summary>
        public string UIEntityType
        {
            get { return (string) this.ViewState["UIEntityType"]; }
            set { this.ViewState["UIEntityType"] = value; }
        }

        /// <summary>
        /// ItemId and ResourceType are overwritten here on every render, so any values set on them
        /// earlier are replaced.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            this.ItemId = UIEntityType;
            this.ResourceType = ResourceType.Entity;

            base.Render(writer);
        }
    }
}
