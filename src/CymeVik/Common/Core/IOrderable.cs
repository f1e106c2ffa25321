using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core
{
    /// <summary>
    /// An entity that sorts by its display order.
    /// </summary>
    public interface IOrderable : IOrderedEntity, IComparable<IOrderable>, IComparable
    {
    }
}
