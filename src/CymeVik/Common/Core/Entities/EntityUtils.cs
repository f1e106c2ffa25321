/*
 * Helpers for entity codes, names and lists. GetCodeError checks a code against the code rules and
 * reports the first rule it breaks. The suffix helpers cut a value so that the value plus its
 * suffix fits a length limit, and MakeValueUnique uses them to build candidates such as "Age_1".
 * AddHasData copies HasData flags onto entities, and CompareOrderedEntities orders entities by
 * their pending or current display order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Entities
{
    public static class EntityUtils
    {
        private const int CutoffForUsingDictionary = 20;

        public static CymeVikError GetCodeError(EntityType entity, string entityName, string code, ErrorDetailEntity ancestor1 = null, ErrorDetailEntity ancestor2 = null)
        {
            // A null code throws here. The trimmed code is the one checked and reported in every
            // error below.
            code = code.Trim();
            // The checks run in order and the first failure is returned; null means the code is
            // valid.
            if (string.IsNullOrEmpty(code))
            {
                return Errors.ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(entity, entityName), EntityConstants.Code.Name, ancestor1, ancestor2);
            }
            // This matches any character other than ASCII letters, digits and underscore.
            if (Regex.IsMatch(code, "[^a-zA-Z0-9_]"))
            {
                // Example: "a-b c" leaves "- " as the invalid characters.
                var invalidChars =  Regex.Replace(code, "[a-zA-Z0-9_]", "");
                return Errors.ErrorDefinition.Entity.InvalidCharacters.ToError(new ErrorDetailEntity(entity, entityName), EntityConstants.Code.Name, code, invalidChars, ancestor1, ancestor2);
            }
            if (code.Length > 30)
            {
                return Errors.ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(entity, entityName), EntityConstants.Code.Name, code, 30, ancestor1, ancestor2);
            }
            if (code.StartsWith("_"))
            {
                return Errors.ErrorDefinition.Entity.StartsWithUnderscore.ToError(new ErrorDetailEntity(entity, entityName), EntityConstants.Code.Name, code, ancestor1, ancestor2);
            }
            // Only an ASCII digit can reach this check, because the regex above rejects every
            // other character.
            if (char.IsNumber(code[0]))
            {
                return Errors.ErrorDefinition.Entity.StartsWithNumber.ToError(new ErrorDetailEntity(entity, entityName), EntityConstants.Code.Name, code, ancestor1, ancestor2);
            }
            // The comparison is case-sensitive, so "Var" passes.
            if (code == "var")
            {
                return Errors.ErrorDefinition.Entity.IsVar.ToError(new ErrorDetailEntity(entity, entityName), EntityConstants.Code.Name, code, ancestor1, ancestor2);
            }
            return null;
        }

        public static string AddSuffixToName(string name, string suffix)
        {
            // Example: an 80-character name with suffix "_1" is cut to 78 characters and ends in
            // "_1". A suffix longer than the limit gives a negative length, and Substring then
            // throws.
            var length = Math.Min(EntityConstants.MaxNameLength - suffix.Length, name.Length);
            return name.Substring(0, length) + suffix;
        }

        public static string AddSuffixToCode(string code, string suffix)
        {
            var length = Math.Min(EntityConstants.MaxCodeLength - suffix.Length, code.Length);
            return code.Substring(0, length) + suffix;
        }

        public static string AddSuffixToUsername(string userName, string suffix)
        {
            // The limit used is MaxNameLength, which has the same value (80) as UsernameLength.
            var length = Math.Min(EntityConstants.MaxNameLength - suffix.Length, userName.Length);
            return userName.Substring(0, length) + suffix;
        }

        public static void AddHasData(this List<IReferenceableEntity> referenceEntityList, IEnumerable<HasDataMappingElement> hasDataMappings)
        {
            if (referenceEntityList == null || referenceEntityList.Count == 0)
            {
                return;
            }

            // Small lists use a linear search for each entity. From 20 entities up, a dictionary
            // is built once instead.
            if (referenceEntityList.Count < CutoffForUsingDictionary)
            {
                foreach (var entity in referenceEntityList)
                {
                    var entityId = entity.EntityId;
                    var hasDataElement = hasDataMappings.FirstOrDefault(mapping => mapping.EntityId == entityId);
                    // FirstOrDefault on this struct returns a default element with HasData false
                    // when no mapping matches, so unmatched ids get false here, as in the
                    // dictionary branch.
                    entity.HasData = hasDataElement.HasData;
                }
            }
            else
            {
                // Duplicate entity ids in the mappings make Dictionary.Add throw in this branch,
                // while the small-list branch simply takes the first match.
                var hasDataDictionary = ConvertUsingEntityListToDictionary(hasDataMappings);

                foreach (var entity in referenceEntityList)
                {
                    var entityId = entity.EntityId;
                    bool hasData;
                    entity.HasData = hasDataDictionary.TryGetValue(entityId, out hasData) && hasData;
                }
            }
        }

        private static IDictionary<int, bool> ConvertUsingEntityListToDictionary(IEnumerable<HasDataMappingElement> hasDataMappings)
        {
            IDictionary<int, bool> retval = new Dictionary<int, bool>();

            foreach (HasDataMappingElement mapping in hasDataMappings)
            {
                retval.Add(mapping.EntityId, mapping.HasData);
            }

            return retval;
        }

        /// <summary>
        /// Compares two ordered entities. DisplayOrderNew is used if both objects have it specified.
        /// Otherwise, Display order is used.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int CompareOrderedEntities(IOrderedEntity x, IOrderedEntity y)
        {
            // Example: x has order 5 with new order 3, and y has order 3 with no new order. Both
            // effective orders are 3, so the moved-item rule below decides.
            var orderX = !x.DisplayOrderNew.HasValue ? x.DisplayOrder : x.DisplayOrderNew.Value;
            var orderY = !y.DisplayOrderNew.HasValue ? y.DisplayOrder : y.DisplayOrderNew.Value;
            var retval = orderX.CompareTo(orderY);
            if (retval != 0)
            {
                return retval;
            }

            // An entity counts as moved when its effective order differs from DisplayOrder. A
            // DisplayOrderNew equal to DisplayOrder does not count as a move.
            var xWasMoved = orderX.CompareTo(x.DisplayOrder) != 0;
            var yWasMoved = orderY.CompareTo(y.DisplayOrder) != 0;
            // At a tie the moved entity sorts first, so in the example x comes before y.
            if (!xWasMoved && yWasMoved)
            {
                return 1;
            }

            if (xWasMoved && !yWasMoved)
            {
                return -1;
            }

            // When both moved or neither did, the original display order breaks the tie.
            return x.DisplayOrder.CompareTo(y.DisplayOrder);
        }

        public static string GetCopiedName(int maxLength, string entityName)
        {
            return StringUtils.Append(maxLength, entityName, " - Copy");
        }

        /// <summary>
        /// Returns the value itself when it is unique, else the first of value_1, value_2 ... that is,
        /// cut so that it still fits the code or name length.
        /// </summary>
        public static string MakeValueUnique(this string value, bool isCode, Func<string, bool> isUnique)
        {
            // The caller's delegate is passed as the context, so the generic overload can do the
            // work.
            return MakeValueUnique(value, isCode, isUnique, (candidate, unique) => unique(candidate));
        }

        public static string MakeValueUnique<TContext>(string value, bool isCode, TContext context, Func<string, TContext, bool> isUnique)
        {
            string candidate = value;
            // Every suffix is added to the original value, not to the last candidate. If "Age" and
            // "Age_1" are taken, the result is "Age_2", never "Age_1_2". The loop runs until
            // isUnique returns true.
            for (int i = 1; !isUnique(candidate, context); i++)
            {
                candidate = isCode ? AddSuffixToCode(value, "_" + i) : AddSuffixToName(value, "_" + i);
            }
            return candidate;
        }
    }
}
