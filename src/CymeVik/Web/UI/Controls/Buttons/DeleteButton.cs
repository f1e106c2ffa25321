/*
 * A secure image link preset to the "Delete" entity resource with CSS class deleteButton, rendered
 * inline with no text. Its client click marks the page dirty through $.dirtyState when that script
 * is loaded.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
	using Common.Core.Applications;
	using System.Web.UI;

	public class DeleteButton : SecureImageLink {
		public DeleteButton() {
			ResourceType = ResourceType.Entity;
			Resolution = ImageResolution.NotSet;
			ResourceKey = "Delete";
            // The script returns true only when the dirtyState plugin exists; otherwise it ends
            // without returning a value.
            OnClientClick = "if (typeof($) != 'undefined' && typeof($.dirtyState) != 'undefined') { $.dirtyState.forceDirty(); return true;}";
            this.CssClass = "deleteButton";
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer) {
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
			base.AddAttributesToRender(writer);
		}

		public override void DataBind() {
			// NotSet from the constructor becomes R16 at binding, unless a resolution was chosen
			// before binding.
			if (Resolution == ImageResolution.NotSet) {
				Resolution = ImageResolution.R16;
			}
			base.DataBind();
		}

		protected override void Render(HtmlTextWriter writer) {
			Text = "";
			base.Render(writer);
		}
	}
}
