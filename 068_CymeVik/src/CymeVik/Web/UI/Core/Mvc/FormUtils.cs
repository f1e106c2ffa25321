/*
 * Builds dropdown items from id-to-name pairs: keys become invariant-culture strings, and they are
 * encrypted with the field name when a field name is given and parameter encryption is on. Items
 * are sorted by text, and a blank entry is placed first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.UI.Core.Mvc
{
    public static class FormUtils
    {
        public static IEnumerable<SelectListItem> GetSelectListItems(IDictionary<int, string> collection, string fieldName = null)
        {
            var list = new List<SelectListItem>();
            bool encryptKeys = ApplicationContext.CymeVikSettings.EncryptParameters;
            foreach (var entry in collection)
            {
                var item = new SelectListItem();
                item.Value = entry.Key.ToString(CultureInfo.InvariantCulture);

                // Without a field name, keys stay plain even when encryption is on.
                if (fieldName != null && encryptKeys)
                {
                    item.Value = EncryptionUtils.EncryptModelParameter(
                        fieldName,
                        item.Value);
                }

                item.Text = entry.Value;
                list.Add(item);
            }
            // Sorting runs before the blank item is inserted, so the blank entry stays first.
            list.Sort((x, y) => x.Text.CompareTo(y.Text));
            list.Insert(0, new SelectListItem() { Value = "", Text = "" });
            return list;
        }

        public static IEnumerable<SelectListItem> GetSelectListItems(IEnumerable<IEntity> collection, string fieldName = null)
        {
            // Two entities with the same EntityId make ToDictionary throw ArgumentException.
            return GetSelectListItems(collection.ToDictionary(v => v.EntityId, v => v.Name), fieldName);
        }


    }
}
