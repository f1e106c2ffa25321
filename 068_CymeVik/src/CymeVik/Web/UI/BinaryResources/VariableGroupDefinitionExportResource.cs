/*
 * Builds an XML download of variable group definitions. With a VariableGroupIdentity parameter it
 * exports that one group with its child data, named after the group. Otherwise it exports the
 * current published groups of the requested category for this customer and project, named after
 * the category. The XML is written as UTF-8 into a memory stream, which is handed to the base
 * resource with an .xml file name.
 */
using System.IO;
using System.Text;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.BinaryResources
{
	public class VariableGroupDefinitionExportResource : BinaryResource
	{
		public VariableGroupDefinitionExportResource(ParameterCollection parameters) : base(parameters)
		{
			int? id = Parameters.Get<int?>("VariableGroupIdentity");

			string fileName;
			string xml;
			if (id != null)
			{
				VariableGroup variableGroup = VariableGroupManager.SelectWithChildData(-1, id.Value);
				fileName = GetGoodFileName(variableGroup.VariableGroupName);
				VariableGroupExporter varGroupExporter = new VariableGroupExporter(variableGroup);
				xml = XmlDomUtils.GetString(varGroupExporter.GetXml());
			}
			else
			{
				VariableGroupCategory category = (VariableGroupCategory)Parameters.Get<int>("VariableGroupCategory");
				CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupDataTable groups = VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(CustomerId, ProjectId, category);
				fileName = category.ToString();
				VariableGroupSetExporter groupExporter = new VariableGroupSetExporter(groups);
				xml = XmlDomUtils.GetString(groupExporter.Export());
			}
			byte[] bytes = Encoding.UTF8.GetBytes(xml);
			MemoryStream stream = new MemoryStream();
			stream.Write(bytes, 0, bytes.Length);
			_fileName = fileName + ".xml";
			_stream = stream;
		}

		/// <summary>
		/// Keeps only letters, digits, spaces and dots, so "Q1/Q2 Rates*" becomes "Q1Q2 Rates". A
		/// name with none of these gives an empty string and a file named ".xml".
		/// </summary>
		private static string GetGoodFileName(string name)
		{
			string retval = "";
			foreach (char c in name)
			{
				if (char.IsLetter(c) || char.IsDigit(c) || c == ' ' || c == '.')
				{
					retval += c;
				}
			}
			return retval;
		}
	}
}
