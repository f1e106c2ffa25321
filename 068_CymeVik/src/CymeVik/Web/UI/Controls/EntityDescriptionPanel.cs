/*
 * Shows an item description panel for an entity type, using the entity type string kept in view
 * state as the item to describe.
 */
using CymeVik.Common.Core.Applications;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls
{
    public class EntityDescriptionPanel : ItemDescriptionPanel
    {
        public string UIEntityType
        {
            get
            {
                return (string) ViewState["UIEntityType"];
            }
            set
            {
                ViewState["UIEntityType"] = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Both values are set on every render, so any ItemId or ResourceType a caller assigned
            // is overwritten here.
            ItemId = UIEntityType;
            ResourceType = ResourceType.Entity;
            base.Render(writer);
        }
    }
}
