using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// One page of a list, with the total number of items the whole list holds.
	/// </summary>
	public class PartialListModel<T>
	{
		public int Total { get; set; }

		public IList<T> Items { get; set; }

		public PartialListModel()
		{
		}

		public PartialListModel(int total, IEnumerable<T> items)
		{
			Total = total;
			Items = items.ToList();
		}
	}
}
