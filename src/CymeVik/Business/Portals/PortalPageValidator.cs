/*
 * Checks a portal page and returns the problems as a list of errors instead of throwing; an empty
 * list means the page passed. ValidatePage stores the page's portal id in a field that the code
 * and name lookups read, then runs the property checks and finally the function checks through
 * PortalPageFunctionValidator. The uniqueness lookups and the parent-chain walk call
 * IPortalPageServices from the service locator, passing the optional SqlContext through;
 * useDatabase false skips only the parent-chain walk. Because _portalId is per-call state on the
 * instance, concurrent ValidatePage calls on one validator would share it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Portals
{
    public class PortalPageValidator
    {
        private int _portalId;
        private readonly IPortalPageServices _portalPageServices = ServiceLocator<IPortalPageServices>.Instance;

        public IList<CymeVikError> ValidatePage(PortalPage page, SqlContext context = null, bool useDatabase = true)
        {
            var errors = new List<CymeVikError>();
            // Must be set before the property checks, because IsPageCodeValid and IsPageNameValid
            // read _portalId.
            _portalId = page.PortalId;

            ValidatePageProperties(page, errors, context, useDatabase);
            ValidateFunctions(page, errors);

            return errors;
        }

        private void ValidatePageProperties(PortalPage page, IList<CymeVikError> errors, SqlContext context, bool useDatabase)
        {
            // IsPageCodeValid returns one error at most, so only the first failing code check is
            // reported.
            var error = IsPageCodeValid(page, context);
            if (error != null)
            {
                errors.Add(error);
            }

            // Length is nullable; if it is null, the int-to-null comparison below is false and no
            // length error is added.
            var maxLenDescription = Portal.ClassMetadata.Instance.Description.Length;

            if (!string.IsNullOrEmpty(page.Description) && page.Description.Length > maxLenDescription)
            {
                errors.Add(ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Description", page.Description, maxLenDescription.GetValueOrDefault()));
            }

            error = IsPageNameValid(page, context);
            if (error != null)
            {
                errors.Add(error);
            }

            if (string.IsNullOrEmpty(page.Path))
            {
                errors.Add(ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Path"));
            }

            if (string.IsNullOrEmpty(page.Template))
            {
                errors.Add(ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Template"));
            }

            if (useDatabase)
            {
                // The only check gated by useDatabase; the code and name lookups above still query
                // services either way.
                DoesHeirarchyHaveCircularReference(page, errors, context);
            }
        }

        /// <summary>
        /// Walks up the parent chain for at most 20 generations. Example: page 5 has parent 7 and
        /// page 7 has parent 5; the set starts as {5}, 7 is added and its parent 5 is fetched, and
        /// on the next pass 5 is already in the set, so the error is added. A chain longer than 20
        /// ancestors that never reaches null is also reported as circular.
        /// </summary>
        private void DoesHeirarchyHaveCircularReference(PortalPage page, IList<CymeVikError> errors, SqlContext context)
        {
            const int numberOfGenerations = 20;

            var portalPageIdParents = new HashSet<int>();
            // Seeding the set with the page's own id catches a page that is its own parent, or one
            // whose ancestor points back to it.
            portalPageIdParents.Add(page.PortalPageId);

            var parentPortalPageId = page.ParentPortalPageId;

            for (var i = 0; i < numberOfGenerations; i++)
            {
                if (parentPortalPageId == null)
                {
                    return;
                }

                if (portalPageIdParents.Contains((int)parentPortalPageId))
                {
                    errors.Add(ErrorDefinition.PortalPage.ParentCreatesCircularReference.ToError(page.Name));
                    return;
                }

                portalPageIdParents.Add((int)parentPortalPageId);

                // Each generation costs one Get call through the services.
                parentPortalPageId = _portalPageServices.Get((int)parentPortalPageId, false, false, context).ParentPortalPageId;
            }

            errors.Add(ErrorDefinition.PortalPage.ParentCreatesCircularReference.ToError(page.Name)); // we are this far in so circular reference it must be
        }

        private CymeVikError IsPageCodeValid(PortalPage page, SqlContext context)
        {
            var code = page.Code;
            if (string.IsNullOrEmpty(code))
            {
                return ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Code");
            }

            // Any character other than ASCII letters, digits or underscore fails; invalidChars is
            // built by deleting the allowed characters, so "ab-c d" yields "- ".
            if (Regex.IsMatch(code, @"[^a-zA-Z0-9_]"))
            {
                var invalidChars = Regex.Replace(code, @"[a-zA-Z0-9_]", "");
                return ErrorDefinition.Entity.InvalidCharacters.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Code", code, invalidChars);
            }

            var pagePropertiesMetaData = PortalPage.ClassMetadata.Instance;
            var maxLenCode = pagePropertiesMetaData.Code.Length;
            // The checks run in the order required, characters, length, uniqueness, so the
            // database lookup is reached only after the cheap checks pass.
            if (code.Length > maxLenCode)
            {
                return ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Code", code, maxLenCode.GetValueOrDefault());
            }

            // Passes the portal id and the page's own id with the code; a non-empty result is used
            // as the name of the page already holding the code and goes into the error.
            var pageWithCode = _portalPageServices.GetPortalPageNameByCode(_portalId, page.PortalPageId, code, context);
            if (!string.IsNullOrEmpty(pageWithCode))
            {
                return ErrorDefinition.Entity.NotUnique.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Code", code, pageWithCode);
            }

            return null;
        }

        private CymeVikError IsPageNameValid(PortalPage page, SqlContext context)
        {
            if (string.IsNullOrEmpty(page.Name))
            {
                return ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Name");
            }

            if (_portalPageServices.IsNameUnique(_portalId, page.PortalPageId, page.Name, context))
            {
                return ErrorDefinition.Entity.NotUnique.ToError(new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Name", page.Name, page.Name);
            }

            return null;
        }

        /// <summary>
        /// Runs whether or not the property checks failed; page.ProcessFunctions is given the
        /// validator, and the errors it collected are appended afterward.
        /// </summary>
        private static void ValidateFunctions(PortalPage page, List<CymeVikError> errors)
        {
            var functionValidator = new PortalPageFunctionValidator();
            page.ProcessFunctions(functionValidator);

            errors.AddRange(functionValidator.Errors);
        }
    }
}
