/*
 * Holds a variable group's id, category, display order and signature rule. The constructor sets
 * only these four values, and the Revisions list is left for the caller to fill.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A variable group with its revisions, newest first.
	/// </summary>
	public class VariableGroupModel
	{
		public int Id { get; set; }
		public VariableGroupCategory Category { get; set; }
		public int Order { get; set; }
		public bool IsElectronicSignatureRequired { get; set; }
		/// <summary>
		/// Stays null until assigned, because neither constructor creates the list.
		/// </summary>
		public IList<VariableGroupRevisionModel> Revisions { get; set; }

		public VariableGroupModel() { }

		public VariableGroupModel(int id, VariableGroupCategory category, int order, bool isElectronicSignatureRequired)
		{
			Id = id;
			Category = category;
			Order = order;
			IsElectronicSignatureRequired = isElectronicSignatureRequired;
		}
	}
}
