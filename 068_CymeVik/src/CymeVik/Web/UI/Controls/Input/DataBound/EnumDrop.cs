/*
 * A drop-down list that, on a page's first load, fills itself with the members of EnumType. Each
 * item shows a spaced-out form of the member name as its text and the member's integer value as
 * its value. The list comes from EnumUtils.CreateList, given the enum type and the two ignore
 * values. An optional initial selection can be set, and the choice can be read back as an enum.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Controls.Input.DataBound
{
    public class EnumDrop : DropDownList
    {
        public Enum IgnoreValue { get; set; }
        public Enum IgnoreValue2 { get; set; }
        public Enum InitialSelectedValue { get; set; }
        public Type EnumType { get; set; }

        public T GetSelectedValue<T>()
        {
            // Enum.Parse accepts the stored numeric string, so a selected value of "3" gives back
            // the member whose value is 3.
            return (T)Enum.Parse(typeof(T), SelectedValue);
        }

        public override void DataBind()
        {
            base.DataBind();

            // Items are added only on the first load; on postback the list keeps them through view
            // state, and adding them again would duplicate every entry.
            if (Page.IsPostBack)
            {
                return;
            }

            var enums = EnumUtils.CreateList(EnumType, IgnoreValue, IgnoreValue2);

            foreach (Enum val in enums)
            {
                // Unboxing through object needs the enum's underlying type to be int; an enum with
                // any other underlying type throws InvalidCastException here.
                var intValue = (int) (object) val;
                string name = val.ToString();
                name = StringUtils.AddSpacesBeforeCapitalsAndUppercaseId(name);
                Items.Add(new ListItem(name, "" + intValue));
            }

            if (InitialSelectedValue != null)
            {
                // The initial selection is matched by the same integer string used as the item
                // value, so it must be one of the listed members.
                SelectedValue = "" + (int) (object) InitialSelectedValue;
            }
        }
    }
}
