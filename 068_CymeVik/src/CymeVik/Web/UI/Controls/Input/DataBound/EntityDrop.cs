/*
 * Builds a drop-down of entities for data binding. On DataBind the base binding runs, then Items
 * is rebuilt from Entities, with an optional "None" entry first. The entry whose value equals
 * InitialSelectedValue is then selected, unless that value is empty or zero.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.DataBound
{
    public class EntityDrop : DropDownList
    {
        private string _initialSelectedValue;

        public bool AddItemNoneToList { get; set; }

        public string InitialSelectedValue
        {
            get { return _initialSelectedValue; }
            // The literal text "null" is stored as an empty string, so DataBind then selects
            // nothing.
            set { _initialSelectedValue = (value == "null" ? "" : value); }
        }

        public IList<IEntity> Entities { get; set; }

        public override void DataBind()
        {
            base.DataBind();

            //in ListControl base class, items are databound in DataBind
            Items.Clear();

            if (AddItemNoneToList)
            {
                // The "None" item has an empty value, so posting it back yields an empty
                // SelectedValue rather than an ID.
                Items.Add(new ListItem(ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "None"), ""));
            }

            if ((Entities != null))
            {
                foreach (IEntity entity in Entities)
                {
                    Items.Add(new ListItem(entity.Name, entity.EntityId.ToString()));
                }
            }

            // int.Parse throws on non-numeric text. Examples: "0" leaves the default selection,
            // while "7" selects the item whose EntityId is 7.
            if ((!string.IsNullOrEmpty(InitialSelectedValue)) && (int.Parse(InitialSelectedValue) != 0))
                SelectedValue = InitialSelectedValue;
        }
    }
}
