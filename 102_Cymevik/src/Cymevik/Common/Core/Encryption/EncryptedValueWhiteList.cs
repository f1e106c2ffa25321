using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Common.Core.Encryption
{

  /// <summary>
  /// Maps model field names to the salt name used when encrypting their values. Names not listed
  /// are left as plain values.
  /// </summary>
  public static class EncryptedValueWhiteList
  {
    internal static readonly IDictionary<string, string> WhiteList;

    static EncryptedValueWhiteList()
    {
      // Lookup ignores case, so "userid" and "UserId" find the same entry.
      WhiteList = new Dictionary<string, string>(System.StringComparer.InvariantCultureIgnoreCase);

      Add("AutoLoginResetPassword");
      Add("CustomerId");
      Add("DataSetId");
      Add("EmailTemplateId");
      Add("EncounterId");
      Add("ExpirationDate");
      Add("FilterId");
      Add("Id");
      Add("IntervalId");
      Add("PortalId");
      Add("PortalPageId");
      Add("ProjectId");
      Add("ReportId");
      Add("SiteId");
      Add("SubjectId");
      Add("UserId");
      Add("VariableGroupId");
      // Shares the VariableGroupId salt, so a value encrypted under one name decrypts under the
      // other.
      Add("FilterByVariableGroupId", "VariableGroupId");
      Add("VariableId");
      Add("FilterByVariableId", "VariableId");
      Add("ecv");
    }

    /// <summary>
    /// Only the text after the last dot is looked up, e.g. "Model.UserId" becomes "UserId".
    /// Unlisted names return null, and a null fieldName throws.
    /// </summary>
    public static string GetSalt(string fieldName)
    {
      // Strip any prefix
      if (fieldName.Contains("."))
      {
        fieldName = fieldName.Substring(fieldName.LastIndexOf(".") + 1);
      }
      string match;
      WhiteList.TryGetValue(fieldName, out match);
      return match;
    }

    /// <summary>
    /// Properties where the name of the property is used as the salt.
    /// </summary>
    private static void Add(string key) => Add(key, key);


    /// <summary>
    /// Override the default salt to use a common one (useful for properties that have different names but are for duration of the session the same, such as the FilterId and FilterByVariableId).
    /// </summary>
    private static void Add(string key, string value) => WhiteList.Add(key, value);
  }
}
