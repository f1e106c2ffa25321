/*
 * Holds the fixed strings the ODM exporters append ids to when they build OIDs, along with the
 * prefix and URI of the namespace used for items outside the core ODM set.
 */
namespace CymeVik.Business.Imports.CdiscOdm
{
    public class ConstantsOdm
    {
        /// <summary>
        /// Used as the interval id of the first StudyEventRef in Protocol.
        /// </summary>
        public const string IntervalIdForNonIntervalEvent = "AddedToProject";
        public const string FileOidPrefix = "FileOID.";
        public const string FormOidPrefix = "FormOID.VariableGroupId.";
        public const string MetaDataVersionOidPrefix = "MetaDataVersionOID.";
        public const string StudyEventOidPrefix = "StudyEventOID.IntervalId.";
        public const string StudyOidPrefix = "StudyOID.";
        /// <summary>
        /// The CdiscOdmExporter binds this prefix to CymeVikNamespaceUrl on the root element.
        /// </summary>
        public const string CymeVikNamespacePrefix = "st";
        public const string CymeVikNamespaceUrl = "http://www.odm-schema.example/ODM/v1.3/schema";
        public const string MeasurementUnitOidPrefix = "MeasurementUnitOID.";
    }
}
