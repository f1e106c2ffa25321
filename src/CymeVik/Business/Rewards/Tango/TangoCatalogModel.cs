/*
 * Turns a rewards catalog of brands and their items into a flat list of RewardCard objects. For
 * each brand, inactive items are dropped and duplicates are collapsed, and each remaining item is
 * merged with its brand's fields into one card. Duplicates are found by sorting, so matching items
 * sit next to each other, and then comparing each item with the one before it. The most recently
 * updated copy is kept. Amounts arrive as text and are parsed only when a card is built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Rewards.Tango
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class TangoCatalogModel
	{
		public IEnumerable<Brand> Brands { get; set; }

		/// <summary>
		/// Cards come out brand by brand, in the order FilterDuplicatesAndInactive returns each
		/// brand's items.
		/// </summary>
		public IList<RewardCard> ToBusinessObject()
		{
			var cards = new List<RewardCard>();

			foreach (var b in Brands)
			{
				foreach (var i in FilterDuplicatesAndInactive(b.Items))
				{
					var card = i.ToBusinessObject(b);
					cards.Add(card);
				}
			}

			return cards;
		}

		private static IEnumerable<Item> FilterDuplicatesAndInactive(IEnumerable<Item> items)
		{
			// Zero or one item needs no duplicate check, so this path only filters by status and
			// skips the sort.
			if (items.Count() <= 1)
				return items.Where(i => i.Status == "active");

			var finalItems = new List<Item>();

			// Sorting by name and amounts puts equal items next to each other, and newer
			// LastUpdateDate comes first, so the loop below keeps the latest copy.
			var orderedItems = items.Where(i => i.Status == "active")
				.OrderBy(i => i.RewardName)
				.ThenBy(i => i.FaceValue ?? i.MinValue)
				.ThenBy(i => i.FaceValue ?? i.MaxValue)
				.ThenByDescending(i => i.LastUpdateDate)
				.ToList();

			for (var i = 0; i < orderedItems.Count; i++)
			{
				var currentItem = orderedItems[i];

				// For example, two otherwise equal items updated at different times become
				// adjacent with the newer one first, so only that one is added.
				if (i <= 0 || !currentItem.Equals(orderedItems[i - 1]))
					finalItems.Add(currentItem);
			}

			return finalItems;
		}

		public class Brand
		{
			public string BrandKey { get; set; }
			public string BrandName { get; set; }
			public string Description { get; set; }
			public string Disclaimer { get; set; }
			public string Terms { get; set; }
			public IDictionary<string, string> ImageUrls { get; set; }
			public IEnumerable<Item> Items { get; set; }
		}

		public class Item
		{
			public string Utid { get; set; }
			public string RewardName { get; set; }
			public string CurrencyCode { get; set; }
			public string Status { get; set; }
			public string MinValue { get; set; }
			public string MaxValue { get; set; }
			public string FaceValue { get; set; }
			public string RedemptionInstructions { get; set; }
			public DateTime LastUpdateDate { get; set; }
			public IEnumerable<string> Countries { get; set; }

			/// <summary>
			/// MinValue and MaxValue fall back to FaceValue when empty, so a fixed-value item with
			/// FaceValue "25" gets 25 for both; "UK" entries are filtered out of Countries.
			/// </summary>
			public RewardCard ToBusinessObject(Brand brand)
			{
				return new RewardCard
				{
					BrandId = brand.BrandKey,
					BrandName = brand.BrandName,
					CardId = Utid,
					Description = brand.Description,
					Disclaimer = brand.Disclaimer,
					Name = RewardName,
					CurrencyCode = CurrencyCode,
					MinValue = ConvertToDouble(MinValue, FaceValue),
					MaxValue = ConvertToDouble(MaxValue, FaceValue),
					RedemptionInstructions = RedemptionInstructions,
					Terms = brand.Terms,
					Countries = Countries.Where(c => c != "UK"),
					ImageUrls = brand.ImageUrls
				};
			}

			private static double ConvertToDouble(string value, string defaultValue)
			{
				// The default is used only when value is null or empty: ("", "10") gives 10, but
				// ("abc", "10") gives 0, since a failed parse leaves num at zero.
				double.TryParse(string.IsNullOrEmpty(value) ? defaultValue : value, out var num);
				return num;
			}

			/// <summary>
			/// This overloads rather than overrides object.Equals, so only direct calls use it;
			/// Utid, Status, dates and countries are not compared.
			/// </summary>
			public bool Equals(Item other)
			{
				return other != null &&
					   RewardName == other.RewardName &&
					   NumberUtils.AreDoublesEqual(MinValue, other.MinValue) &&
					   NumberUtils.AreDoublesEqual(MaxValue, other.MaxValue) &&
					   NumberUtils.AreDoublesEqual(FaceValue, other.FaceValue) &&
					   CurrencyCode == other.CurrencyCode;
			}
		}
	}
}
