/*
 * AccountMetadata adds no members, so it exposes only the property descriptors that UserMetadata
 * defines.
 */
namespace CymeVik.Business.Metadata
{
    public class AccountMetadata : UserMetadata
    {}
}
