/*
 * Extends the coded and descriptive entity contracts with a read-only workspace id and original
 * code.
 */
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Core
{
    public interface IWorkspaceCodedEntity : ICodedEntity, IDescriptiveEntity
    {
        int WorkspaceId { get; }
        string OriginalCode { get; }
    }
}
