/*
 * Shows a green or red status icon with no text, inline. DataBind builds the resource key from
 * ResourcePrefix and IsStatusGreen, so "Sync" with a green status gives "SyncStatusGreen". Render
 * clears Text so only the image is drawn.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class StatusButton : ImageLinkButton
    {
        #region Properties

        private bool _isStatusGreen;

        public bool IsStatusGreen
        {
            get => _isStatusGreen;

            set
            {
                _isStatusGreen = value;
            }
        }

        public string ResourcePrefix { get; set; }
        #endregion Properties

        #region Construction

        public StatusButton()
        {
            // The key built in DataBind is looked up as an entity resource.
            ResourceType = ResourceType.Entity;
        }
        #endregion Construction

        #region Methods
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
            
            base.AddAttributesToRender(writer);
        }

        public override void DataBind()
        {
            base.DataBind();

            // The key depends on IsStatusGreen, so the status must be set before DataBind.
            ResourceKey = ResourcePrefix + (IsStatusGreen ? "StatusGreen" : "StatusRed");

            // The base binding runs a second time so that it works with the key just built, not
            // the one it had before.
            base.DataBind();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Text = "";

            base.Render(writer);
        }
        #endregion Methods
    }
}
