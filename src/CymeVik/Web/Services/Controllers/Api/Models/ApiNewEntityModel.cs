/*
 * Returns a new entity's id together with either its last update time or a binary version,
 * depending on the constructor. The other field stays null.
 */
using System.Data.Linq;
using System;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiNewEntityModel
	{
		public int? Id { get; set; }

		public DateTime? LastUpdateDate { get; set; }

		public Binary Version { get; set; }

		public ApiNewEntityModel()
		{
		}

		public ApiNewEntityModel(int id, DateTime lastUpdateDate)
		{
			Id = id;
			LastUpdateDate = lastUpdateDate;
		}

		public ApiNewEntityModel(int id, Binary version)
		{
			Id = id;
			Version = version;
		}
	}
}
