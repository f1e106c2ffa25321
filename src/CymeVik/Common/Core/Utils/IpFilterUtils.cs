/*
 * Decides whether a client IP address passes comma-separated inclusion and exclusion filters of
 * CIDR entries, and parses, validates and formats such lists. IsIpAddressAuthorized allows any
 * address when neither filter is set. Otherwise the address must be valid, lie in some inclusion
 * entry if an inclusion filter exists, and lie in no exclusion entry. Filters travel as strings
 * and are reparsed through ParseIpAddressFilterString on every check.
 */
namespace CymeVik.Common.Core.Utils
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Common.Http;
    using Common.Core.Errors;

    public static class IpFilterUtils
    {
        public static string CreateStringFromIpAddressList(IList<CidrIpAddress> ipAddresses)
        {
            var builder = new StringBuilder();

            foreach (var address in ipAddresses)
            {
                // A comma and space go before every entry except the first.
                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(address.IpAddressString);
                if (address.Cidr.HasValue)
                {
                    // A prefix length is written after a slash, as in "/24"; entries without one
                    // appear alone.
                    builder.Append("/").Append(address.Cidr);
                }
            }
            return builder.ToString();
        }

        public static bool IsIpAddressAuthorized(
            string ipAddressToCheck, string ipInclusionFilter, string ipExclusionFilter)
        {
            // With no filters at all, every address is allowed, even an empty one.
            if (string.IsNullOrEmpty(ipInclusionFilter) && string.IsNullOrEmpty(ipExclusionFilter))
            {
                return true;
            }

            if (string.IsNullOrEmpty(ipAddressToCheck))
            {
                return false;   // no ip address, but filter exists, so not an authorized address
            }

            CidrIpAddress cidrIpAddress = new CidrIpAddress(ipAddressToCheck);

            if (!cidrIpAddress.Valid)
            {
                return false;        // not a valid IP address
            }

            // An empty inclusion filter allows everything, and exclusion wins over inclusion, so
            // an address in both lists is refused.
            bool isInAllowedRange = string.IsNullOrEmpty(ipInclusionFilter) || IsIpAddressInRange(cidrIpAddress, ipInclusionFilter);
            bool isInDeniedRange = !string.IsNullOrEmpty(ipExclusionFilter) && IsIpAddressInRange(cidrIpAddress, ipExclusionFilter);

            return isInAllowedRange && !isInDeniedRange; // return true if is allowed and not denied
        }

        public static IList<CidrIpAddress> ParseIpAddressFilterString(string ipAddresses)
        {
            if (string.IsNullOrEmpty(ipAddresses))
            {
                // Returns null, not an empty list, for an empty filter; IsIpAddressInRange is only
                // reached with non-empty filters.
                return null;
            }

            List<CidrIpAddress> cidrIpAddresses = new List<CidrIpAddress>();
            //Split string into subnet ip ranges.
            IList<string> ipRanges = ipAddresses.Trim().Split(',').ToList<string>();


            foreach (string ipRange in ipRanges)
            {
                CidrIpAddress cidrIpAddress = new CidrIpAddress(ipRange);
                cidrIpAddresses.Add(cidrIpAddress);
            }

            return cidrIpAddresses;
        }

        public static IList<CymeVikError> ValidateIpAddresses(IList<CidrIpAddress> cidrIpAddresses, string fieldName)
        {
            List<CymeVikError> errors = new List<CymeVikError>();
            foreach (CidrIpAddress cidrIpAddress in cidrIpAddresses)
            {
                // Each invalid entry yields one error carrying its original text and the field
                // name; an empty result means all entries parsed.
                if (!cidrIpAddress.Valid)
                {
                    errors.Add(
                        ErrorDefinition.User.InvalidIpAddressFormat.ToError(
                        cidrIpAddress.OriginalIpAddressString, fieldName));
                }
            }
            return errors;
        }


        private static bool IsIpAddressInRange(CidrIpAddress ipAddressToCheck, string ipFilter)
        {
            // The filter is parsed again on every call. Every entry, valid or not, is asked
            // whether it contains the address, and the first match returns true.
            IList<CidrIpAddress> cidrIpAddresses = ParseIpAddressFilterString(ipFilter);

            foreach (CidrIpAddress cidrIpAddress in cidrIpAddresses)
            {
                if (cidrIpAddress.IsIpAddressInRange(ipAddressToCheck.IpAddress))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
