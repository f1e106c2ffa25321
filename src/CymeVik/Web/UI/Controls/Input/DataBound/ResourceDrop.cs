/*
 * A drop-down filled from the EntityList string resource named by ResourceKey, sorted by item
 * value or by text. Up to two values are removed and an initial value is selected. It is rebuilt
 * on every DataBind, including postbacks.
 */
namespace CymeVik.Web.UI.Controls.Input.DataBound {
    using System.Web.UI.WebControls;
    using Common.Core.Applications;
    using Resources;

    public class ResourceDrop : DropDownList {
        public string IgnoreValue { get; set; }
        public string IgnoreValue2 { get; set; }
        public string InitialSelectedValue { get; set; }
        public bool OrderByValue { get; set; }
        public string ResourceKey { get; set; }

        public override void DataBind() {
            // Cleared first so repeated binding does not duplicate items.
            Items.Clear();
            var resourceList = ResourceContext.ResourceProvider.GetList<string>(ResourceType.EntityList, ResourceKey);
            if (OrderByValue) {
                ResourceListUtils.PopulateList(this, resourceList, ListItemSort.Value);
            }
            else {
                ResourceListUtils.PopulateList(this, resourceList, ListItemSort.Text);
            }
            base.DataBind();

            if (!string.IsNullOrEmpty(IgnoreValue)) {
                // Removal matches an item equal in both text and value, so the text is looked up
                // from the same resource list.
                Items.Remove(new ListItem(resourceList[IgnoreValue], IgnoreValue));
            }

            if (!string.IsNullOrEmpty(IgnoreValue2)) {
                Items.Remove(new ListItem(resourceList[IgnoreValue2], IgnoreValue2));
            }

            if (InitialSelectedValue != null) {
                // Null keeps the default selection; any other value, even empty, is assigned.
                SelectedValue = InitialSelectedValue;
            }
        }
    }
}
