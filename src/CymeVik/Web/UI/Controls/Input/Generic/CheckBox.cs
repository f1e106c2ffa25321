/*
 * Extends the standard checkbox with two features. It can show itself disabled with a localized
 * tooltip. It also carries an OriginalValue that survives data binding: on the first request that
 * value sets Checked, and on postbacks it is kept unchanged so the posted state stays.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public class CheckBox : System.Web.UI.WebControls.CheckBox
    {
        #region Constructor

        #endregion

        #region Properties

        /// <summary>
        /// A plain auto-property rather than ViewState, as is ResourceType, so both must be set
        /// again on every request.
        /// </summary>
        public string DisabledResourceKey { get; set; }

        public string ItemData
        {
            get { return (string)ViewState["ItemData"]; }
            set { ViewState["ItemData"] = value; }
        }

        public bool? OriginalValue
        {
            get { return (bool?)ViewState["OriginalValue"]; }
            set { ViewState["OriginalValue"] = value; }
        }

        public ResourceType ResourceType { get; set; }

        #endregion

        #region Overrides

        public CheckBox()
        {
            // Tooltips are looked up as labels unless the caller chooses another resource type.
            ResourceType = ResourceType.Label;
        }

        public override void DataBind()
        {
            // On postback, base.DataBind may reassign OriginalValue through binding expressions.
            // Saving and restoring it keeps the value from the first request, and Checked is left
            // alone so the user's posted choice stays.
            if (Page.IsPostBack)
            {
                // Get the original value to recall after base data bind
                bool? originalValue = OriginalValue;

                base.DataBind();

                // Restore the original value after base data bind
                OriginalValue = originalValue;
            }
            else
            {
                base.DataBind();

                // Set the value appropriately
                if (OriginalValue.HasValue)
                {
                    // Only on the first request does the bound value drive the box. A null
                    // OriginalValue leaves Checked as it was.
                    Checked = OriginalValue.Value;
                }
            }
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // Any non-empty DisabledResourceKey disables the box, whatever Enabled was set to.
            if (!string.IsNullOrEmpty(DisabledResourceKey))
            {
                Enabled = false;
                ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType, DisabledResourceKey);
                
                if (string.IsNullOrEmpty(ToolTip))
                {
                    // A missing tooltip resource produces the invalid-resource message for the key
                    // with the ".ToolTip" suffix, so the gap is visible on the page.
                    ToolTip = ResourceConstants.CreateInvalidResourceMessage(ResourceType, DisabledResourceKey, ".ToolTip");
                }
            }
            
            base.Render(writer);
        }

        #endregion
    }
}
