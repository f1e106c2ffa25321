/*
 * Checks a portal page and returns every problem it finds rather than stopping at the first.
 * ValidatePage stores the page's portal id in a field, which the code and name uniqueness lookups
 * then read. It checks the page properties first and then the page's functions. Setting
 * useDatabase to false skips the parent-chain cycle walk and the parent authentication lookup, but
 * the uniqueness queries still run. Because _portalId is per-call instance state, concurrent calls
 * on one instance would share it.
 */
namespace CymeVik.Business.Portals
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Errors;
    using CymeVik.Data.Core;

    public class PortalPageValidator
    {
        public IList<CymeVikError> ValidatePage(PortalPage page, SqlContext context = null, bool useDatabase = true)
        {
            var errors = new List<CymeVikError>();

            // This must be set before the checks below, because IsPageCodeValid and
            // IsPageNameValid pass it to the uniqueness queries.
            this._portalId = page.PortalId;

            this.ValidatePageProperties(page, errors, context, useDatabase);
            this.ValidateFunctions(page, errors, context, useDatabase);                        

            return errors;
        }

        private void ValidatePageProperties(
            PortalPage page, 
            IList<CymeVikError> errors, 
            SqlContext context,
            bool useDatabase)
        {
            CymeVikError error = this.IsPageCodeValid(page, context);

            if (error != null)
            {
                errors.Add(error);
            }

            // When the metadata length is null, the Description length check is skipped.
            int? descriptionMax = Portal.ClassMetadata.Instance.Description.Length;

            if (!string.IsNullOrEmpty(page.Description) &&
                descriptionMax != null &&
                page.Description.Length > descriptionMax.Value)
            {
                errors.Add(
                    ErrorDefinition.Entity.MaxLengthExceeded.ToError(
                        new ErrorDetailEntity(EntityType.PortalPage, page.Name),
                        "Description",
                        page.Description,
                        descriptionMax.Value));
            }

            error = this.IsPageNameValid(page, context);

            if (error != null)
            {
                errors.Add(error);
            }

            if (string.IsNullOrEmpty(page.Path))
            {
                errors.Add(
                    ErrorDefinition.Entity.Required.ToError(
                        new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Path"));
            }

            if (string.IsNullOrEmpty(page.Template))
            {
                errors.Add(
                    ErrorDefinition.Entity.Required.ToError(
                        new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Template"));
            }

            if (useDatabase)
            {
                // This walk loads each ancestor through the page services, which is why it is
                // skipped when useDatabase is false.
                this.DoesHeirarchyHaveCircularReference(page, errors, context);
            }
        }

        /// <summary>
        /// Walks up the parent chain, keeping the ids already seen; meeting a seen id means the
        /// chain loops. Example: page 5 with parent 7, where page 7's parent is 5, adds 5 and then
        /// 7, loads page 7, finds 5 already in the set and reports the error.
        /// </summary>
        private void DoesHeirarchyHaveCircularReference(PortalPage page, IList<CymeVikError> errors, SqlContext context)
        {
            var pageIds = new HashSet<int>();
            pageIds.Add(page.PortalPageId);

            int? currentParentId = page.ParentPortalPageId;

            // 20 - just to prevent any infinite loop in case something slips through.
            for (int i = 0; i < 20; ++i)
            {
                if (currentParentId == null)
                {
                    return;
                }

                if (pageIds.Contains(currentParentId.Value))
                {
                    errors.Add(ErrorDefinition.PortalPage.ParentCreatesCircularReference.ToError(page.Name));
                    return;
                }

                pageIds.Add(currentParentId.Value);

                // The page under validation is checked through its in-memory ParentPortalPageId,
                // while each ancestor's parent comes from the stored copy.
                PortalPage currentPage = this._portalPageServices.Get(currentParentId.Value, false, false, context);
                currentParentId = currentPage.ParentPortalPageId;
            }

            // A chain deeper than 20 ancestors is also reported as circular, even when no id
            // repeats.
            errors.Add( ErrorDefinition.PortalPage.ParentCreatesCircularReference.ToError(page.Name));
        }

        /// <summary>
        /// Resolved once per validator instance through the service locator when the object is
        /// constructed.
        /// </summary>
        private readonly IPortalPageServices _portalPageServices = ServiceLocator<IPortalPageServices>.Instance;                

        private CymeVikError IsPageCodeValid(PortalPage page, SqlContext context)
        {
            string code = page.Code;

            if (string.IsNullOrEmpty(code))
            {
                return ErrorDefinition.Entity.Required.ToError(
                    new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Code");
            }

            // Example: for the code "ab-c d" this match succeeds, and the Replace below leaves "-
            // " as the invalid characters in the error.
            if (Regex.IsMatch(code, "[^a-zA-Z0-9_]"))
            {
                string invalidChars = Regex.Replace(code, "[a-zA-Z0-9_]", "");

                return ErrorDefinition.Entity.InvalidCharacters.ToError(
                    new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Code", code, invalidChars);
            }

            // Length is only checked once the characters pass. A null metadata length makes the
            // lifted comparison false, so the check is skipped.
            if (code.Length > PortalPage.ClassMetadata.Instance.Code.Length)
            {
                return ErrorDefinition.Entity.MaxLengthExceeded.ToError(
                    new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Code", code, PortalPage.ClassMetadata.Instance.Code.Length.GetValueOrDefault());
            }
            
            // Any non-empty name returned is treated as a clash and is quoted in the NotUnique
            // error.
            string currentName = this._portalPageServices.GetPortalPageNameByCode(
                this._portalId, page.PortalPageId, code, context);
            
            if (!string.IsNullOrEmpty(currentName))
            {
                return ErrorDefinition.Entity.NotUnique.ToError(
                    new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Code", code, currentName);
            }
            
            return null;
        }        

        private CymeVikError IsPageNameValid(PortalPage page, SqlContext context)
        {
            if (string.IsNullOrEmpty(page.Name))
            {
                return ErrorDefinition.Entity.Required.ToError(
                new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Name");
            }

            bool isNameUnique = this._portalPageServices.IsNameUnique(this._portalId, page.PortalPageId, page.Name, context);

            // A true return from IsNameUnique is what raises NotUnique here; the page name fills
            // both detail slots of the error.
            if (isNameUnique)
            {
                return ErrorDefinition.Entity.NotUnique.ToError(
                    new ErrorDetailEntity(EntityType.PortalPage, page.Name), "Name", page.Name, page.Name);
            }
            
            return null;
        }

        private void ValidateFunctions(
            PortalPage page, 
            List<CymeVikError> errors, 
            SqlContext context,
            bool useDatabase)
        {
            // A fresh validator collects the errors of each function that ProcessFunctions hands
            // it. Its Functions list is then searched for a data entry form.
            var validator = new PortalPageFunctionValidator();

            page.ProcessFunctions(validator);

            errors.AddRange(validator.Errors);

            bool hasDataEntryFunction = validator.Functions.Any(f => f.Definition != null && f.Definition.Name == PortalPageFunctionName.DataEntryForm);
            bool isPublicNonTarget = page.PageType != PortalPageType.Fragment && page.Authentication != PortalPageAuthentication.ForceAnonymous;

            // The check continues only for a page that has a data entry form function, is not a
            // fragment and has neither ForceAnonymous nor Required authentication. For example, a
            // fragment page with a data entry form returns here with no error.
            if (!hasDataEntryFunction || !isPublicNonTarget || page.Authentication == PortalPageAuthentication.Required)
            {
                return;
            }
                        
            // When the page has a parent, a Required effective authentication on that parent also
            // exempts the page. With no parent, or with useDatabase false, the error is always
            // added.
            if (useDatabase && page.ParentPortalPageId != null)
            {
                PortalPage parent = this._portalPageServices.Get(page.ParentPortalPageId.Value, false, false, context);

                PortalPageAuthentication authenticationType = parent.EffectiveAuthentication;

                if (authenticationType == PortalPageAuthentication.Required || authenticationType == PortalPageAuthentication.Required)
                {
                    return;
                }
            }
            
            errors.Add(ErrorDefinition.PortalPage.InvalidAuthenticationForDataEntry.ToError(page.Name));            
        }

        /// <summary>
        /// Portal of the page being validated; ValidatePage sets it and the uniqueness checks read
        /// it.
        /// </summary>
        private int _portalId;
    }
}
