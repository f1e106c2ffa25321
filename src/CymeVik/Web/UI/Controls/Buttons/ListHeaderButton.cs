/*
 * A list column header made of a sort link and a direction image that starts hidden. The link
 * raises a "Sort" command with SortExpression as its argument, skips validation, and takes its
 * caption from a Label resource bound in PreRender. Callers show the arrow with SetSortIndicator
 * and hide it with ResetSortIndicator.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Common.Core.Applications;

    public class ListHeaderButton : WebControl {
        private Image _image;
        private LinkButton _link;

        public string SortExpression {
            get {
                // EnsureChildControls lets the properties be used before the control tree is
                // built, for example when set from markup.
                EnsureChildControls();
                return _link.CommandArgument;
            }
            set {
                EnsureChildControls();
                _link.CommandArgument = value;
            }
        }

        public string ResourceKey {
            set {
                EnsureChildControls();
                _link.ResourceKey = value;
                if (string.IsNullOrEmpty(SortExpression)) {
                    // The default sort expression is the key up to the first dot; for example,
                    // "Name.Header" gives "Name". A SortExpression set earlier skips this step,
                    // and one set later overwrites it.
                    SortExpression = value.Split('.')[0];
                }
            }
        }

        public void ResetSortIndicator() {
            // Unlike the properties, the indicator methods do not call EnsureChildControls, so the
            // child controls must already exist.
            _image.Visible = false;
        }

        public void SetSortIndicator(SortDirection direction) {
            _image.Visible = true;
            if (direction == SortDirection.Ascending) {
                // NotSet is passed so the resource provider picks the resolution.
                _image.ImageUrl = ResourceContext.ResourceProvider.GetIcon(ResourceType.Entity, "AscendingIndicator", ImageResolution.NotSet);
                _image.ToolTip = ResourceContext.ResourceProvider.GetDescription(ResourceType.Entity, "AscendingIndicator");
            } else {
                _image.ImageUrl = ResourceContext.ResourceProvider.GetIcon(ResourceType.Entity, "DescendingIndicator", ImageResolution.NotSet);
                _image.ToolTip = ResourceContext.ResourceProvider.GetDescription(ResourceType.Entity, "DescendingIndicator");
            }
        }

        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);
            // Binding in PreRender fetches the caption after ResourceKey has been set, whatever
            // the order of assignments.
            _link.DataBind();
        }

        protected override void CreateChildControls() {
            base.CreateChildControls();

            _link = new LinkButton();
            _link.ResourceType = ResourceType.Label;
            _link.CommandName = "Sort";
            // Sorting must work even while the page has invalid input.
            _link.CausesValidation = false;

            _image = new Image();
            _image.Visible = false;

            Controls.Add(_link);
            Controls.Add(_image);
        }
    }
}
