using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Controls
{
    public class EntityDetailPane : Panel
    {
        /// <summary>
        /// Stored in ViewState, so it survives postbacks.
        /// </summary>
        public string ButtonId
        {
            get { return (string) this.ViewState["ButtonId"]; }
            set { this.ViewState["ButtonId"] = value; }
        }

        /// <summary>
        /// Unused at the moment but it needs to be here for PageElement.FillEntityUIInformation function which sets
        /// an EntityId.  It is used in that function so that entity detail panes with an EntityId defined inherit the
        /// properties of that entity (research role in specific, but may include other root entity settings in the future).
        /// Yet, at the moment the EntityId is not set for detail panes nor used anywhere as far as I can tell.  Remove this if it causes issues
        /// while setting properties on the ui.  
        /// </summary>
        public string EntitId { get; set; }
    }
}
