using System.Collections.Generic;
using DataTypes = CymeVik.Common.Core.DataTypes;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Describes an entity containing <see cref="IPickListElement"/>s.
    /// </summary>
    public interface IPickListElementEntity
    {
        /// <summary>
        /// Adds a new <see cref="IPickListElement"/> to the <see cref="PickListElements"/> collection and return it.
        /// </summary>
        IPickListElement CreateNewPickListElement(double? picklistValue, string displayName);

        /// <summary>
        /// Deletes an <see cref="IPickListElement"/> from the <see cref="PickListElements"/> collection using <paramref name="pickListElementIdentity"/>
        /// as a search argument.
        /// </summary>
        void DeletePickListElement(DataTypes.Identity pickListElementIdentity);

        /// <summary>
        /// Finds an <see cref="IPickListElement"/> from the <see cref="PickListElements"/> collection using <paramref name="pickListElementIdentity"/>
        /// as a search argument.
        /// </summary>
        IPickListElement FindPickListElement(DataTypes.Identity pickListElementIdentity);

        /// <summary>
        /// Resets the display order of every element in every picklist pertaining to the variable.
        /// </summary>
        void ResetAllPickListsDisplayOrder();

        /// <summary>
        /// Picklist elements.
        /// </summary>
        IList<IPickListElement> PickListElements { get; }

        /// <summary>
        /// Tells if we have data.
        /// </summary>
        bool HasData { get; }
    }
}
