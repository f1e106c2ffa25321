/*
 * Builds an XML download of variable group definitions. With a VariableGroupIdentity parameter it
 * exports that one group and names the file after the group. Otherwise it exports every group of
 * the requested category for the project and names the file after the category. The constructor
 * does all the work and sets the inherited _fileName and _stream.
 */
using System.IO;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.UI.BinaryResources
{
	public class VariableGroupDefinitionExportResource : BinaryResource
	{
		public VariableGroupDefinitionExportResource(ParameterCollection parameters)
			: base(parameters)
		{
			int? variableGroupId = Parameters.Get<int?>("VariableGroupIdentity");

			string name;
			MemoryStream stream = new MemoryStream();

			if (variableGroupId.HasValue)
			{
				VariableGroup variableGroup = VariableGroupManager.SelectWithChildData(-1, (Identity)variableGroupId.Value);
				var exportFile = VariableGroupExporter.Export(variableGroup);
				exportFile.Save(stream);

				name = GetGoodFileName(variableGroup.VariableGroupName);
			}
			else
			{
				VariableGroupCategory variableGroupCategory = (VariableGroupCategory)Parameters.Get<int>("VariableGroupCategory");
				VariableGroupExporter exporter = new VariableGroupExporter(-1, base.CustomerId);
				var exportFile = exporter.Export(ProjectId, variableGroupCategory);
				exportFile.Save(stream);
				name = variableGroupCategory.ToString();
			}

			_fileName = name + ".xml";
			_stream = stream;
		}

		/// <summary>
		/// Keeps only letters, digits, spaces and dots. For example, "Vitals/Labs #2" becomes
		/// "VitalsLabs 2", and a name with none of these characters gives just ".xml".
		/// </summary>
		static string GetGoodFileName(string name)
		{
			string result = "";

			foreach (char c in name)
			{
				if (char.IsLetter(c) || char.IsDigit(c) || c == ' ' || c == '.')
				{
					result += c;
				}
			}
			return result;
		}
	}
}
