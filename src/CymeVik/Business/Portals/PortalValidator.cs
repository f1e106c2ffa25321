/*
 * Checks a portal's fields and reports problems as error objects rather than exceptions. Validate
 * gathers every failed rule into a list through ValidateProperties. The public static checks each
 * return only the first problem for one field, or null, so a caller can also check a single field
 * on its own. The name, code, fqdn and default checks query the portal services for other portals.
 * Each treats a match with the same portal id as the portal itself, so an existing portal keeps
 * its own values.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Business.Portals
{
    public class PortalValidator
    {
        #region Public Methods
        /// <summary>
        /// Returns an empty list when the portal passes. The optional context is handed on to each
        /// service lookup.
        /// </summary>
        public IList<CymeVikError> Validate(Portal portal, SqlContext context = null)
        {
            var errors = new List<CymeVikError>();

            ValidateProperties(portal, errors, context);

            return errors;
        }

        /// <summary>
        /// Only a portal being marked default is checked. If another portal in the same project is
        /// already the default, the error names it; a portal that is itself the stored default
        /// passes.
        /// </summary>
        public static CymeVikError IsDefaultValid(int projectId, int portalId, bool isDefault,
            SqlContext context = null)
        {
            if (!isDefault) return null;

            var defaultPortal = ServiceLocator<IPortalServices>.Instance.GetDefaultPortal(projectId, context);

            if (defaultPortal != null && defaultPortal.PortalId != portalId)
                return ErrorDefinition.Portal.DefaultExists.ToError(defaultPortal.Name, defaultPortal.PortalId);

            return null;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: a missing name, a name longer than
        /// the metadata length, then a name already used by another portal in the same project.
        /// </summary>
        public static CymeVikError IsNameValid(
            int projectId, int portalId, string name, 
            SqlContext context = null)
        {
            if (string.IsNullOrEmpty(name))
                return ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, ""), "Name");

            // A null metadata length makes this lifted comparison false, so no length limit
            // applies.
            if (name.Length > Portal.ClassMetadata.Instance.Name.Length)
                return ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, name),
                    "Name", name, Portal.ClassMetadata.Instance.Name.Length.GetValueOrDefault());

            var portal = ServiceLocator<IPortalServices>.Instance.Get(projectId, name, context);

            if (portal != null && portal.PortalId != portalId)
                return ErrorDefinition.Entity.NotUnique.ToError(new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, name),
                    "Name", name, portal.Name);

            return null;
        }
                
        /// <summary>
        /// An empty fqdn is allowed and skips every other check. Uniqueness is looked up across all
        /// portals, not just those in one project.
        /// </summary>
        public static CymeVikError IsFqdnValid(int thisPortalId, 
            string fqdn, string thisPortalName,
            SqlContext context = null)
        {
            if (string.IsNullOrEmpty(fqdn)) return null;

            if (fqdn.Length > Portal.ClassMetadata.Instance.Fqdn.Length)
            {
                return ErrorDefinition.Entity.MaxLengthExceeded.ToError(
                    new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, thisPortalName), 
                    "Fqdn", fqdn, Portal.ClassMetadata.Instance.Fqdn.Length.GetValueOrDefault());
            }

            // Allows only letters, digits, dots and hyphens, with no hyphen at either end. Both
            // "-portal.example.org" and "my_site.org" fail.
            if (Regex.IsMatch(fqdn, @"[^a-zA-Z0-9.-]") || fqdn[0] == '-' || fqdn[fqdn.Length - 1] == '-')
                return ErrorDefinition.Portal.InvalidFqdn.ToError("Fqdn", fqdn);

            var portal = ServiceLocator<IPortalServices>.Instance.GetByFqdn(fqdn, context);

            if (portal != null && portal.PortalId != thisPortalId)
                return ErrorDefinition.Entity.NotUnique.ToError(
                    new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, thisPortalName),
                    "Fqdn", fqdn, portal.Name);

            return null;
        }

        /// <summary>
        /// Unlike the fqdn, the code is required. Its uniqueness is also checked across all portals
        /// by code alone.
        /// </summary>
        public static CymeVikError IsCodeValid(int thisPortalId, 
            PortalUrlType urlType, string code, string thisPortalName,
            SqlContext context = null)
        {
            if (string.IsNullOrEmpty(code))
                return ErrorDefinition.Entity.Required.ToError(
                    new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, thisPortalName), 
                    "Code");

            if(code.Length > Portal.ClassMetadata.Instance.Code.Length)
            {
                return ErrorDefinition.Entity.MaxLengthExceeded.ToError(
                    new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, thisPortalName),
                    "Code", code, Portal.ClassMetadata.Instance.Code.Length.GetValueOrDefault());
            }

            // The allowed set is letters, digits, hyphen and underscore. Removing those leaves
            // just the offending characters for the message, so "a#b!" reports "#!".
            if (Regex.IsMatch(code, @"[^a-zA-Z0-9-_]"))
            {
                var invalidCharacters = Regex.Replace(code, "[a-zA-Z0-9-_]", "");
                return ErrorDefinition.Entity.InvalidCharacters.ToError(
                    new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, thisPortalName), 
                    "Code", code, invalidCharacters);
            }

            if (code[0] == '_')
                return ErrorDefinition.Entity.StartsWithUnderscore.ToError(
                    new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, thisPortalName),
                    "Code", code);

            // A subdomain code must also have no leading hyphen and no underscore anywhere, so
            // "my_code" passes for other URL types but fails here.
            if (urlType == PortalUrlType.SubDomain)
            {
                if(code[0] == '-' || code.IndexOf('_') >= 0)
                    return ErrorDefinition.Portal.InvalidSubDomain.ToError("SubDomain", code);
            }

            var portal = ServiceLocator<IPortalServices>.Instance.GetByCode(code, context);
            if (portal != null && portal.PortalId != thisPortalId)
                return ErrorDefinition.Entity.NotUnique.ToError(
                    new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, thisPortalName),
                    "Code", code, portal.Name);

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each rule adds at most one error, so a portal yields up to six. Later checks still run
        /// after earlier ones fail.
        /// </summary>
        private static void ValidateProperties(Portal portal, 
            List<CymeVikError> errors, SqlContext context = null)
        {
            // The limit is nullable. When it is null, the comparison below is false and a
            // description of any length passes.
            var portalDescriptionMaxLength = Portal.ClassMetadata.Instance.Description.Length;
            if (!String.IsNullOrEmpty(portal.Description))
            {
                if (portal.Description.Length > portalDescriptionMaxLength)
                {
                    errors.Add(ErrorDefinition.Entity.MaxLengthExceeded.ToError(
                        new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, portal.Name),
                        "Description", portal.Description, portalDescriptionMaxLength.GetValueOrDefault()));
                }
            }

            // Rejects a raw UserTypeId that has no enum member, as well as the explicit NotSet
            // value. The error reports the converted UserType.
            if (!Enum.IsDefined(typeof(PortalUserType), portal.UserTypeId)
                || portal.UserType == PortalUserType.NotSet)
                errors.Add(ErrorDefinition.Entity.InvalidValue.ToError(
                    new ErrorDetailEntity(Common.Core.Enums.EntityType.Portal, portal.Name),
                    "UserTypeId", portal.UserType.ToString()));

            var error = IsNameValid(portal.ProjectId, portal.PortalId, portal.Name, context);
            if(error != null)
                errors.Add(error);

            error = IsCodeValid(portal.PortalId, portal.PreferredUrlType, portal.Code, portal.Name, context);
            if (error != null)
                errors.Add(error);

            error = IsFqdnValid(portal.PortalId, portal.Fqdn, portal.Name, context);
            if (error != null)
                errors.Add(error);

            error = IsDefaultValid(portal.ProjectId, portal.PortalId, portal.IsDefault, context);
            if (error != null)
                errors.Add(error);
        }

        #endregion
    }
}
