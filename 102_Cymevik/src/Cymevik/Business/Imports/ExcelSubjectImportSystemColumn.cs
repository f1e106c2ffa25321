/*
 * Describes the fixed system columns a subject import spreadsheet can carry, each pairing a
 * readable heading with an export name taken from SystemVariableEnum. Every static property builds
 * a fresh instance on each read, so the mutable DoesExist flag belongs only to that one object. A
 * caller must keep the instance it marked rather than read the property again. IsNameEqual lets a
 * sheet header match a column by either of its two names.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;


namespace CymeVik.Business.Imports
{
    public class ExcelSubjectImportSystemColumn
    {
        private readonly string _fullName;
        private readonly string _dataExportName;
        private bool _doesExist;


        /// <summary>
        /// Private, so the static properties are the only source of instances; both names are
        /// stored exactly as given.
        /// </summary>
        private ExcelSubjectImportSystemColumn(string fullName, string dataExportName)
        {
            _fullName = fullName;
            _dataExportName = dataExportName;
        }


        /// <summary>
        /// Returns a new object on each read, so two reads are never the same reference and a
        /// DoesExist set on one is not seen on the other.
        /// </summary>
        public static ExcelSubjectImportSystemColumn ReferenceId
        {
            get { return new ExcelSubjectImportSystemColumn("Reference ID", SystemVariableEnum.ReferenceId.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn FirstName
        {
            get { return new ExcelSubjectImportSystemColumn("First Name", SystemVariableEnum.FirstName.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn MiddleInitial
        {
            get { return new ExcelSubjectImportSystemColumn("Middle Initial", SystemVariableEnum.MiddleInitial.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn LastName
        {
            get { return new ExcelSubjectImportSystemColumn("Last Name", SystemVariableEnum.LastName.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn SiteName
        {
            get { return new ExcelSubjectImportSystemColumn("Site Name", SystemVariableEnum.Site.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn UserName
        {
            get { return new ExcelSubjectImportSystemColumn("User Name", SystemVariableEnum.UserName.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn Password
        {
            get { return new ExcelSubjectImportSystemColumn("Password", SystemVariableEnum.Password.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn Email
        {
            get { return new ExcelSubjectImportSystemColumn("Email Address", SystemVariableEnum.Email.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn IsUserActive
        {
            get { return new ExcelSubjectImportSystemColumn("Is User Active", SystemVariableEnum.IsUserActive.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn ReceiveNotifications
        {
            get { return new ExcelSubjectImportSystemColumn("Receive Encounter Due Notifications", SystemVariableEnum.ReceiveNotifications.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn ProjectSpecificId
        {
            get { return new ExcelSubjectImportSystemColumn("Project Specific ID", SystemVariableEnum.ProjectSpecificId.DataExportName); }
        }


        public static ExcelSubjectImportSystemColumn EncounterDate
        {
            get { return new ExcelSubjectImportSystemColumn("Encounter Date", SystemVariableEnum.EncounterDate.DataExportName); }
        }

        
        public string DataExportName
        {
            get { return _dataExportName; }
        }


        public string FullName
        {
            get { return _fullName; }
        }


        /// <summary>
        /// The only mutable part of the object; it starts false and holds whatever a caller last
        /// set, since nothing in this class changes it.
        /// </summary>
        public bool DoesExist
        {
            get { return _doesExist; }
            set { _doesExist = value; }
        }


        /// <summary>
        /// Tries the heading first, then the export name, each through
        /// StringUtils.IsEqualIgnoreCase; a header equal, as that helper compares, to either name
        /// returns true.
        /// </summary>
        public bool IsNameEqual(string variableName)
        {
            if (StringUtils.IsEqualIgnoreCase(_fullName, variableName))
            {
                return true;
            }

            if (StringUtils.IsEqualIgnoreCase(_dataExportName, variableName))
            {
                return true;
            }

            return false;
        }
    }
}
