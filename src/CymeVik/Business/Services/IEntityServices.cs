using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Checks that a set of ids belongs together before they are used.
  /// </summary>
  public interface IEntityServices
  {
    /// <summary>
    /// Validates the composite key for an entity passed in the keys dictionary.
    /// For example, if called with CustomerId, ProjectId and SubjectId on a subject encounter, it will validate that the subject has access to the encounter.
    /// To know the list of fields to pass in, review the $CompositeKeys$ helper in Services\Entities.txt.
    /// </summary>
    /// <param name="keys">Dictionary containing all the ids to validate</param>
    /// <param name="validateLowestAssociation">True to validate the lowest foreign key only, or False to validate all in the keys dictionary</param>
    /// <param name="ignoreCustomerIdForUserIdValidation">As of 5.5.4, userId is ignored for validation purposes by default.</param>
    /// <returns>Null if everything is valid</returns>
    string IsCompositeKeyValid(IDictionary<string, int?> keys, bool validateLowestAssociation = true, bool ignoreCustomerIdForUserIdValidation = false);
  }
}
