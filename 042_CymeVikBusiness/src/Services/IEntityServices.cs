/*
 * Declares one check on a composite key made of named nullable ids.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
	public interface IEntityServices
	{
		bool IsCompositeKeyValid(IDictionary<string, int?> keys, bool validateLowestAssociation = true);
	}
}
