using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Core
{
	public interface IWorkspaceCodedEntity : ICodedEntity
	{
		/// <summary>
		/// Gets the workspace id.
		/// </summary>
		/// <value>The workspace id.</value>
		int WorkspaceId { get; }

		/// <summary>
		/// Gets the original code.
		/// </summary>
		/// <value>The original code.</value>
		string OriginalCode { get; }
	}
}
