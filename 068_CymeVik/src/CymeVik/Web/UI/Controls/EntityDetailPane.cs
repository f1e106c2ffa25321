using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls {
	#region Class: EntityDetailPane

	/// <summary>
	/// Primarily used for a details pane on a master details page.
	/// </summary>
	public class EntityDetailPane : Panel {

		#region Public Properties
        
        /// <summary>
        /// Gets or sets the button ID.
        /// </summary>
        public string ButtonId { 
            // Kept in ViewState so the value survives postbacks; it is null until set.
            get { 
                return (string)ViewState["ButtonId"];
            }
            set {
                ViewState["ButtonId"] = value;
            }
        }

		/// <summary>
		/// Gets or sets the session ID used by a master pane to determine which session variable to store the entity Id in.
		/// </summary>
		/// <value></value>
		public string EntitId { get; set; }

		#endregion

	}

	#endregion
}
