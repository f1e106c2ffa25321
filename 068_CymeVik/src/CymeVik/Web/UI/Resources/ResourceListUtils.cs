/*
 * Fills list controls from resource lists. A resource key is resolved to a key-to-text dictionary,
 * each pair becomes a ListItem that shows the text and uses the key as its value, and the items
 * are sorted by text or by value before being appended. Also looks up a localized yes/no label.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Resources
{
    public static class ResourceListUtils
    {
        public static void PopulateList(ListControl control, string resourceKey)
        {
            PopulateList(control, resourceKey, ListItemSort.Text);
        }

        public static void PopulateList(ListControl control, string resourceKey, ListItemSort orderMethod)
        {
            IDictionary<string, string> items = ApplicationContext.ResourceProvider.GetList<string>(ResourceType.Text, resourceKey);
            PopulateList(control, items, orderMethod);
        }

        public static void PopulateList(ListControl control, IDictionary<string, string> values, ListItemSort orderMethod)
        {
            ListItem[] items = GetListItems(values);

            switch (orderMethod)
            {
                case ListItemSort.Value:
                    items = items.OrderBy(i => i.Value).ToArray();
                    break;

                case ListItemSort.Text:
                    // For example, {Y: Yes, N: No} gives No then Yes when sorted by text, and N
                    // then Y when sorted by value; an orderMethod matching neither case keeps the
                    // dictionary's order.
                    items = items.OrderBy(i => i.Text).ToArray();
                    break;
            }

            // Items are appended, so entries already in the control stay in place ahead of the new
            // ones.
            control.Items.AddRange(items);
        }

        public static ListItem[] GetListItems(IDictionary<string, string> values)
        {
            ListItem[] items = new ListItem[values.Count];

            int count = 0;
            foreach (string entry in values.Keys)
            {
                string value = values[entry];
                items[count++] = new ListItem(value, entry);
            }

            return items;
        }

        public static string GetYesNoString(bool value)
        {
            // bool.ToString gives True or False, which serves as the item key in the YesNo list.
            return ApplicationContext.ResourceProvider.GetListItemText(ResourceType.Text, "YesNo", value.ToString());
        }
    }
}
