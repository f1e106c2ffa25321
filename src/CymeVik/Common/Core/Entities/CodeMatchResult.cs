/*
 * Describes an existing entity whose code clashes with another, and turns that description into a
 * localized error message. ErrorMessageId picks a resource key from which fields are filled.
 * CreateErrorMessage looks up localized names for the entity type and the parent type through
 * ResourceContext.ResourceProvider, then formats the chosen message. The fields are set only by
 * the constructor. The parameterless constructor leaves every string null and the type at the
 * enum's default.
 */
using System;
using System.Diagnostics;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Entities
{
    public sealed class CodeMatchResult
    {
        private readonly string _dataExportName;

        private readonly DataSetExportableEntityType _entityTypeOfMatch;

        private readonly string _name;

        private readonly string _parentName;

        private readonly string _parentTypeResourceKey;

        public CodeMatchResult()
        {
        }

        public CodeMatchResult(string dataExportName, string parentName, string parentTypeResourceKey, string name, DataSetExportableEntityType entityTypeOfMatch)
        {
            _dataExportName = dataExportName;
            _parentName = parentName;
            _parentTypeResourceKey = parentTypeResourceKey;
            _name = name;
            _entityTypeOfMatch = entityTypeOfMatch;
        }

        public string ErrorMessageId
        {
            get
            {
                // All five values are present, so the message that names the parent is used.
                if (!string.IsNullOrEmpty(_parentTypeResourceKey) 
                    && !string.IsNullOrEmpty(_parentName) 
                    && !string.IsNullOrEmpty(_name) 
                    && _entityTypeOfMatch != DataSetExportableEntityType.UnKnown 
                    && !string.IsNullOrEmpty(_dataExportName))
                {
                    return ErrorMessageWithParent;
                }

                // There is no parent data, but name, type and export name are present.
                if (string.IsNullOrEmpty(_parentTypeResourceKey) 
                    && string.IsNullOrEmpty(_parentName) 
                    && !string.IsNullOrEmpty(_name) 
                    && _entityTypeOfMatch != DataSetExportableEntityType.UnKnown 
                    && !string.IsNullOrEmpty(_dataExportName))
                {
                    return ErrorMessageNoParent;
                }

                // Only the data export name is known.
                if (string.IsNullOrEmpty(_parentTypeResourceKey) 
                    && string.IsNullOrEmpty(_parentName) 
                    && string.IsNullOrEmpty(_name) 
                    && _entityTypeOfMatch == DataSetExportableEntityType.UnKnown 
                    && !string.IsNullOrEmpty(_dataExportName))
                {
                    return ErrorMessageWithDataExportName;
                }

                // Nothing is set at all.
                if (string.IsNullOrEmpty(_parentTypeResourceKey) 
                    && string.IsNullOrEmpty(_parentName) 
                    && string.IsNullOrEmpty(_name) 
                    && _entityTypeOfMatch == DataSetExportableEntityType.UnKnown
                    && string.IsNullOrEmpty(_dataExportName))
                {
                    return ErrorMessageNoParameters;
                }

                // This should only be used when testing.
                ThrowInvalidParametersException();

                // Conditional("DEBUG") removes the throwing call from builds without DEBUG, so an
                // unsupported mix of values falls back to the short key there.
                return ErrorMessageNoParameters;
            }
        }

        public string ParentName
        {
            get { return _parentName; }
        }

        public string ParentTypeResourceKey
        {
            get { return _parentTypeResourceKey; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string EntityTypeOfMatchResourceKey
        {
            get
            {
                // Only these four types have resource keys. Any other value yields null, which
                // makes CreateErrorMessage skip the entity type lookup.
                switch (_entityTypeOfMatch)
                {
                    case DataSetExportableEntityType.Variable:
                        return "Variable";
                    case DataSetExportableEntityType.SystemVariable:
                        return "SystemVariable";
                    case DataSetExportableEntityType.Medication:
                        return "Medication";
                    case DataSetExportableEntityType.MedicationGroup:
                        return "MedicationGroup";
                    default:
                        return null;
                }
            }
        }

        private const string ErrorMessageNoParameters = "UniqueEntityExists.Short";
        
        private const string ErrorMessageWithDataExportName = "UniqueEntityExists";

        private const string ErrorMessageNoParent = "UniqueEntityExists.IncludeType";
        
        private const string ErrorMessageWithParent = "UniqueEntityWithParentExists";

        public string CreateErrorMessage(string entityName)
        {
            var key = ErrorMessageId ?? ErrorMessageWithDataExportName;
            var name = Name;
            string entityType = null;
            // The type text is looked up only when both a name and a type key exist; otherwise
            // null is passed for it.
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(EntityTypeOfMatchResourceKey))
            {
                entityType = ResourceContext.ResourceProvider.GetText(
                    ResourceType.Entity,
                    EntityTypeOfMatchResourceKey);
            }
            string parentType = null;
            // The parent type text is resolved only when both the parent name and its resource key
            // are set.
            if (!string.IsNullOrEmpty(ParentName) && !string.IsNullOrEmpty(ParentTypeResourceKey))
            {
                parentType = ResourceContext.ResourceProvider.GetText(
                    ResourceType.Entity,
                    ParentTypeResourceKey);
            }
            // All five values are passed whichever key was chosen, including the ones still null.
            return ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, key, entityName, entityType, name, parentType, ParentName);
        }

        /// <summary>
        /// Calls to this method are compiled only when DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void ThrowInvalidParametersException()
        {
            throw new Exception($"No appropriate error message for parameter combination: DEN: {_dataExportName}, Type: {_entityTypeOfMatch}, Name: {_name}, Parent: {_parentName}, Parent Type: {_parentTypeResourceKey}, ");
        }
    }
}
