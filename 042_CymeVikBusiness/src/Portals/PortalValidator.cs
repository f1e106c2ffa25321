/*
 * Checks a portal's fields against length, character, enum and uniqueness rules. Validate gathers
 * every failing rule into one list, and an empty list means the portal passed. The public static
 * Is*Valid methods each return the first failing rule for one field, or null, so callers can check
 * a single field. Name, code, fqdn and default checks look up existing portals through
 * ServiceLocator<IPortalServices>, passing on the optional SqlContext. A stored portal with the
 * same PortalId counts as the portal being checked, so saving an existing portal does not clash
 * with itself.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Portals
{
    public class PortalValidator
    {
        /// <summary>
        /// Each property check adds at most one error, so one call can report several problems at
        /// once.
        /// </summary>
        public IList<CymeVikError> Validate(Portal portal, SqlContext context = null)
        {
            var errors = new List<CymeVikError>();
            ValidateProperties(portal, errors, context);
            return errors;
        }

        /// <summary>
        /// Returns null at once, with no lookup, when the portal is not flagged default.
        /// </summary>
        public static CymeVikError IsDefaultValid(int projectId, int portalId, bool isDefault, SqlContext context = null)
        {
            if (!isDefault) return null;

            //Requirement is only 1 default portal per project
            //Get the default project portal
            var defaultPortal = ServiceLocator<IPortalServices>.Instance.GetDefaultPortal(projectId, context);
            // Portal 5 saved as default while portal 5 is already the default passes; if portal 7
            // is the default, portal 5 gets a DefaultExists error naming portal 7.
            if (defaultPortal != null && defaultPortal.PortalId != portalId)
            {
                return ErrorDefinition.Portal.DefaultExists.ToError(defaultPortal.Name, defaultPortal.PortalId);
            }

            return null;
        }

        public static CymeVikError IsNameValid(int projectId, int portalId, string name, SqlContext context = null)
        {
            //Name is required
            if (string.IsNullOrEmpty(name))
            {
                // The entity detail carries an empty name because the name itself is what is
                // missing.
                return ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.Portal, ""), "Name");
            }
            //Name max length exceeded
            if (name.Length > Portal.ClassMetadata.Instance.Name.Length)
            {
                // If the metadata Length is null, the lifted comparison above is false, so no
                // limit applies; "?? 0" only fills the message argument.
                return ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(EntityType.Portal, name),
                    "Name", name, Portal.ClassMetadata.Instance.Name.Length ?? 0);
            }

            //Only 1 portal with a given name is allowed per project
            var portal = ServiceLocator<IPortalServices>.Instance.Get(projectId, name, context);
            // Uniqueness is checked within projectId, and a match on this portal's own id is
            // allowed.
            if (portal != null && portal.PortalId != portalId)
            {
                return ErrorDefinition.Entity.NotUnique.ToError(
                    new ErrorDetailEntity(EntityType.Portal, name), "Name", name, portal.Name);
            }

            return null;
        }

        public static CymeVikError IsFqdnValid(int thisPortalId, string fqdn, string thisPortalName, SqlContext context = null)
        {
            //Fqdn not required, but if it is supplied....

            if (string.IsNullOrEmpty(fqdn))
            {
                // An empty or null fqdn is accepted without further checks.
                return null;
            }

            //Fqdn max length exceeded
            if (fqdn.Length > Portal.ClassMetadata.Instance.Fqdn.Length)
            {
                return ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(EntityType.Portal, thisPortalName),
                    "Fqdn", fqdn, Portal.ClassMetadata.Instance.Fqdn.Length ?? 0);
            }
            //Invalid characters - A-Za-z0-9 and dot (.) and dash(-)
            string patternInvalid = "[^a-zA-Z0-9.-]";

            // Any character other than letters, digits, dot or dash fails, as does a dash at
            // either end. For example "my_site.org" and "-site.org" both fail. The fqdn is
            // non-empty here, so reading its first and last characters stays in range.
            if (Regex.IsMatch(fqdn, patternInvalid) || fqdn[0] == '-' || fqdn[fqdn.Length - 1] == '-')
            {
                return ErrorDefinition.Portal.InvalidFqdn.ToError("Fqdn", fqdn);
            }

            //Fqdn must be unique
            var portal = ServiceLocator<IPortalServices>.Instance.GetByFqdn(fqdn, context);
            // GetByFqdn takes no project id, so the fqdn must be unique across all portals, not
            // just within one project.
            if (portal != null && portal.PortalId != thisPortalId)
            {
                return ErrorDefinition.Entity.NotUnique.ToError(
                    new ErrorDetailEntity(EntityType.Portal, thisPortalName), "Fqdn", fqdn, portal.Name);
            }

            return null;
        }

        /// <summary>
        /// Checks run in order: required, length, characters, leading underscore, sub-domain rules,
        /// then uniqueness, and the first failure is returned.
        /// </summary>
        public static CymeVikError IsCodeValid(int thisPortalId, PortalUrlType urlType, string code, string thisPortalName, SqlContext context = null)
        {
            //Code is required
            if (string.IsNullOrEmpty(code))
            {
                return ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.Portal, thisPortalName), "Code");
            }

            //Code max length exceeded
            if (code.Length > Portal.ClassMetadata.Instance.Code.Length)
            {
                return ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(EntityType.Portal, thisPortalName),
                    "Code", code, Portal.ClassMetadata.Instance.Code.Length ?? 0);
            }

            //Invalid characters - A-Za-z0-9 - or _
            string patternInvalid = "[^a-zA-Z0-9-_]";

            if (Regex.IsMatch(code, patternInvalid))
            {
                // Removing the allowed characters leaves only the offending ones for the message,
                // for example "ab$c!" gives "$!".
                string invalidCharactersFound = Regex.Replace(code, @"[a-zA-Z0-9-_]", "");
                return ErrorDefinition.Entity.InvalidCharacters.ToError(
                    new ErrorDetailEntity(EntityType.Portal, thisPortalName), "Code", code, invalidCharactersFound);
            }


            //Special characters (_ and -) are allowed.
            //BUT the first char cannot be an underscore
            if (code[0] == '_')
            {
                // A leading underscore is rejected for every URL type.
                return ErrorDefinition.Entity.StartsWithUnderscore.ToError(new ErrorDetailEntity(EntityType.Portal, thisPortalName), "Code", code);
            }

            //IF PORTAL IS DOING SUB DOMAIN, THE CODE CANNOT START WITH A DASH OR CONTAIN AN UNDERSCORE
            if (urlType == PortalUrlType.SubDomain && (code[0] == '-' || code.IndexOf('_') >= 0))
            {
                // Sub-domain portals also reject a leading dash and any underscore, so "-abc"
                // passes for other URL types but fails here.
                return ErrorDefinition.Portal.InvalidSubDomain.ToError("SubDomain", code);
            }


            //Code must be unique
            var portal = ServiceLocator<IPortalServices>.Instance.GetByCode(code, context);
            // GetByCode also takes no project id, so codes must be unique across all portals.
            if (portal != null && portal.PortalId != thisPortalId)
            {
                return ErrorDefinition.Entity.NotUnique.ToError(
                    new ErrorDetailEntity(EntityType.Portal, thisPortalName), "Code", code, portal.Name);
            }

            return null;
        }

        /// <summary>
        /// Description is optional and checked only for length. The field methods are called with
        /// this portal's own id, so its stored copy is not reported as a duplicate.
        /// </summary>
        private static void ValidateProperties(Portal portal, List<CymeVikError> errors, SqlContext context = null)
        {
            //Description max length exceeded
            if (!string.IsNullOrEmpty(portal.Description) && portal.Description.Length > Portal.ClassMetadata.Instance.Description.Length)
            {
                errors.Add(ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(EntityType.Portal, portal.Name),
                    "Description", portal.Description, Portal.ClassMetadata.Instance.Description.Length ?? 0));
            }
            //User Type
            if (!Enum.IsDefined(typeof(PortalUserType), portal.UserTypeId) || portal.UserType == PortalUserType.NotSet)
            {
                // UserTypeId must be a defined PortalUserType value other than NotSet, and the
                // message reports portal.UserType as text.
                errors.Add(ErrorDefinition.Entity.InvalidValue.ToError(new ErrorDetailEntity(EntityType.Portal, portal.Name), "UserTypeId", portal.UserType.ToString()));
            }

           
            // Name uniqueness is scoped to portal.ProjectId.
            var nameError = IsNameValid(portal.ProjectId, portal.PortalId, portal.Name, context);

            if (nameError != null)
            {
                errors.Add(nameError);
            }

            //Code
            var codeError = IsCodeValid(portal.PortalId, portal.PreferredUrlType, portal.Code, portal.Name, context);

            if (codeError != null)
            {
                errors.Add(codeError);
            }
           

           
            //Fqdn
            var fqdnError = IsFqdnValid(portal.PortalId, portal.Fqdn, portal.Name, context);
            if (fqdnError != null)
            {
                errors.Add(fqdnError);
            }


            //ONLY 1 DEFAULT
            var defaultError = IsDefaultValid(portal.ProjectId, portal.PortalId, portal.IsDefault, context);
            // The default check runs last, and every earlier error is still kept in the list.
            if (defaultError != null) errors.Add(defaultError);
        }


    }
}
