/*
 * A drop-down filled from the localized string list named by ResourceKey, with up to two entries
 * removed after binding and an optional starting selection.
 */
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.TypeComparers;
using CymeVik.Web.UI.Resources;

namespace CymeVik.Web.UI.Controls.Input.DataBound
{
    public class ResourceDrop : DropDownList
    {
        public string IgnoreValue { get; set; }
        public string IgnoreValue2 { get; set; }
        public string InitialSelectedValue { get; set; }
        public bool OrderByValue { get; set; }
        public string ResourceKey { get; set; }

        public override void DataBind()
        {
            // Cleared first so that binding again does not append a second copy of the list.
            Items.Clear();
            var localization = ApplicationContext.ResourceProvider
                .GetList<string>(ResourceType.LocalizationConstant, ResourceKey);
            if(OrderByValue)
                ResourceListUtils.PopulateList(this, localization, ListItemSort.Value);
            else
                ResourceListUtils.PopulateList(this, localization);
            
            base.DataBind();
            if (!string.IsNullOrEmpty(IgnoreValue))
                Items.Remove(new ListItem(localization[IgnoreValue], IgnoreValue));
            if (!string.IsNullOrEmpty(IgnoreValue2))
                Items.Remove(new ListItem(localization[IgnoreValue2], IgnoreValue2));

            // Applied after the removals, so it can only select an item that survived them.
            if(InitialSelectedValue != null)
                SelectedValue = InitialSelectedValue;
        }
    }
}
