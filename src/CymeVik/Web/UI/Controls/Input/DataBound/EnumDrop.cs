/*
 * A drop-down of the values of EnumType, skipping up to two ignored values. Each item's text is
 * the value name spaced before capitals, and its value is the integer in invariant form. The list
 * is filled only on the first load. GetSelectedValue parses the selected integer string back into
 * the enum.
 */
namespace CymeVik.Web.UI.Controls.Input.DataBound {
    using System;
    using System.Globalization;
    using System.Web.UI.WebControls;
    using Common.Core.Utils;

    public class EnumDrop : DropDownList {
        public Enum IgnoreValue { get; set; }
        public Enum IgnoreValue2 { get; set; }
        public Enum InitialSelectedValue { get; set; }
        public Type EnumType { get; set; }

        public T GetSelectedValue<T>() {
            // Enum.Parse accepts the numeric string that the items hold; for example, "2" gives
            // the member whose value is 2.
            return (T) Enum.Parse(typeof (T), SelectedValue);
        }

        public override void DataBind() {
            base.DataBind();
            // On postback the items are not added again, so the list relies on what the control
            // kept across the postback.
            if (Page.IsPostBack)
                return;

            foreach (Enum enumValue in EnumUtils.CreateList(EnumType, IgnoreValue, IgnoreValue2)) {
                // Unboxing through object to int works only for enums with an int underlying type;
                // other types throw InvalidCastException.
                int i = (int) (object) enumValue;
                string valueString = enumValue.ToString();
                valueString = StringUtils.AddSpacesBeforeCapitalsAndUppercaseId(valueString);
                Items.Add(new ListItem(valueString, i.ToString(CultureInfo.InvariantCulture)));
            }

            if (InitialSelectedValue != null) {
                SelectedValue = ((int) (object) InitialSelectedValue).ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
