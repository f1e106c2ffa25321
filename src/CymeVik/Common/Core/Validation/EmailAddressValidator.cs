/*
 * Checks an email address with a few quick string rules and then a MailAddress parse, returning
 * null on success and otherwise an error built from a shared definition.
 */
using System;
using System.Net.Mail;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Validation
{
  public static class EmailAddressValidator
  {
    public static CymeVikError Validate(string emailAddress)
    {
      if (IsValid(emailAddress))
      {
        return null;
      }
      return InvalidAddressErrorDefinition.ToError(emailAddress, "EmailAddress");
    }

    private static bool IsValid(string emailAddress)
    {
      if (string.IsNullOrWhiteSpace(emailAddress) || emailAddress.Contains(" "))
      {
        return false;
      }
      var indexOfAmpersand = emailAddress.IndexOf('@');
      if (indexOfAmpersand == -1)
      {
        return false;
      }
      var indexOfDot = emailAddress.IndexOf(".", indexOfAmpersand, StringComparison.Ordinal);
      if (indexOfDot == -1 || indexOfDot == emailAddress.Length - 1)
      {
        return false;
      }
      if (emailAddress.IndexOf("#", indexOfAmpersand, StringComparison.Ordinal) != -1)
      {
        return false;
      }
      try
      {
        var address = new MailAddress(emailAddress);
        return address.Address == emailAddress;
      }
      catch
      {
        return false;
      }
    }

    private static readonly ErrorDefinition<string, string> InvalidAddressErrorDefinition =
      ErrorDefinition.User.InvalidEmailFormat;
  }
}
