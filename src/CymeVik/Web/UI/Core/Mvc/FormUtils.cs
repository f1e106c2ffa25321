/*
 * Builds dropdown items from entities, sorted by name, with a blank item first. Each id can be
 * encrypted using the field name as salt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Mvc;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.UI.Core.Mvc
{
	public static class FormUtils
	{
		public static IEnumerable<SelectListItem> GetSelectListItems(IEnumerable<IEntity> collection, string fieldName = null)
		{
			var items = new List<SelectListItem>();

			var encrypted = ApplicationContext.CymeVikSettings.EncryptParameters;

			foreach (var item in collection)
			{
				var selectListItem = new SelectListItem();
				// The id is formatted with the invariant culture, so the value does not depend on
				// the request culture.
				selectListItem.Value = item.EntityId.ToString(CultureInfo.InvariantCulture);

				// encrypt
				if (fieldName != null & encrypted)
				{
					selectListItem.Value = EncryptionUtils.EncryptModelParameter(fieldName, selectListItem.Value, null);
				}

				selectListItem.Text = item.Name;

				items.Add(selectListItem);
			}

			// The ordinal sort is case-sensitive: for example, "Zeta" sorts before "alpha".
			items.Sort((x, y) => String.Compare(x.Text, y.Text, StringComparison.Ordinal));

			// Inserted after sorting so the empty choice stays first. An empty collection yields
			// only this item.
			items.Insert(0, new SelectListItem { Value = "", Text = "" });

			return items;
		}
	}
}
