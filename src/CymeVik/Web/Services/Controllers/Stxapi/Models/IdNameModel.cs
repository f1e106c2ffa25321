/*
 * Holds an integer id paired with a name, both supplied together when constructed.
 */
using System.Web;
using System.Web.Mvc;
using CymeVik.Core.Value;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class IdNameModel {
		public int Id { get; set; }
		public string Name { get; set; }

		public IdNameModel(int id, string name) {
			Id = id;
			Name = name;
		}
	}
}
