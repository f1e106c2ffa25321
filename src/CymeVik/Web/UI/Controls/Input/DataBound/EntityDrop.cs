/*
 * A drop-down of entities, each shown by name with its EntityId as the value, optionally preceded
 * by a "None" item with an empty value. DataBind rebuilds the list every time and then selects
 * InitialSelectedValue when it is a non-zero number.
 */
namespace CymeVik.Web.UI.Controls.Input.DataBound {
    using System.Collections.Generic;
    using System.Web.Security.AntiXss;
    using System.Web.UI.WebControls;
    using Common.Core.Applications;
    using Common.Core.Entities;
    using Common.Core.Utils;

    public class EntityDrop : DropDownList {
        private string _initialSelectedValue;
        public bool AddItemNoneToList { get; set; }

        public string InitialSelectedValue {
            get { return _initialSelectedValue; }
            // The literal string "null" is stored as empty, so it means no selection.
            set { _initialSelectedValue = value == "null" ? "" : value; }
        }

        public IList<IEntity> Entities { get; set; }

        public override void DataBind() {
            base.DataBind();
            // Cleared after base binding, so items from a data source or markup are discarded.
            Items.Clear();

            if (AddItemNoneToList) {
                Items.Add(new ListItem(ResourceContext.ResourceProvider.GetText(ResourceType.Label, "None"), ""));
            }

            if (Entities != null) {
                foreach (IEntity e in Entities) {
                    Items.Add(new ListItem(e.Name, e.EntityId.ToString()));
                }
            }

            // A non-numeric value makes int.Parse throw; "0" is treated as no selection, leaving
            // the first item selected.
            if (!string.IsNullOrEmpty(InitialSelectedValue) && int.Parse(InitialSelectedValue) != 0) {
                SelectedValue = InitialSelectedValue;
            }
        }
    }
}
