using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core;

namespace CymeVik.Business.Imports.SubjectData
{
    /// <summary>
    /// Defines known subject import system columns
    /// </summary>
    public sealed class SubjectImportSystemColumn
    {
        #region Fields
        /// <summary>
        /// The full name of the column
        /// </summary>
        private readonly string _fullName;

        /// <summary>
        /// The short name of the column i.e., the data export name
        /// </summary>
        private readonly string _dataExportName;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fullName">The full name of the column</param>
        /// <param name="dataExportName">The data export name of the column</param>
        private SubjectImportSystemColumn(string fullName, string dataExportName)
        {
            // Instances are only built by the static fields below, since the constructor is
            // private, so the set of system columns is fixed at type load.
            _fullName = fullName;
            // The export name comes from SystemVariableEnum, which keeps the import heading
            // aligned with the name the same variable gets in data exports.
            _dataExportName = dataExportName;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The data export name of the column
        /// </summary>
        public string DataExportName
        {
            get
            {
                // Read-only; the value is fixed when the static instance is created.
                return _dataExportName;
            }
        }

        /// <summary>
        /// The full name of the column
        /// </summary>
        public string FullName
        {
            get
            {
                // This is the human-readable heading expected on the spreadsheet, such as
                // "Reference ID".
                return _fullName;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Checks if the variable name falls within this instance
        /// </summary>
        /// <param name="variableName">Name of the variable to check</param>
        /// <returns>True if the variable names matched</returns>
        public bool IsNameEqual(string variableName)
        {
            // Matching is case-insensitive and accepts either the full heading or the data export
            // name, so a column titled "first name" or the export name both resolve to FirstName.
            // The full name is tried first, but either match gives the same answer.
            if(StringUtils.IsEqualIgnoreCase(_fullName,variableName))
            {
                return true;
            }
            if (StringUtils.IsEqualIgnoreCase(_dataExportName, variableName))
            {
                return true;
            }
            // Neither name matched, so the heading is not this system column and the caller can
            // treat it as a user-defined variable.
            return false;
        }
        #endregion

        #region System Columns

        /// <summary>
        /// The reference id column
        /// </summary>
        public static SubjectImportSystemColumn ReferenceId = new SubjectImportSystemColumn("Reference ID", SystemVariableEnum.ReferenceId.DataExportName);

        /// <summary>
        /// The first name column
        /// </summary>
        public static SubjectImportSystemColumn FirstName = new SubjectImportSystemColumn("First Name", SystemVariableEnum.FirstName.DataExportName);

        /// <summary>
        /// The middle intitial column
        /// </summary>
        public static SubjectImportSystemColumn MiddleInitial = new SubjectImportSystemColumn("Middle Initial", SystemVariableEnum.MiddleInitial.DataExportName);

        /// <summary>
        /// The last name column
        /// </summary>
        public static SubjectImportSystemColumn LastName = new SubjectImportSystemColumn("Last Name", SystemVariableEnum.LastName.DataExportName);

        /// <summary>
        /// The site code column
        /// </summary>
        public static SubjectImportSystemColumn SiteCode = new SubjectImportSystemColumn("Site Code", SystemVariableEnum.SiteCode.DataExportName);

        /// <summary>
        /// The user name column
        /// </summary>
        public static SubjectImportSystemColumn UserName = new SubjectImportSystemColumn("User Name", SystemVariableEnum.UserName.DataExportName);

        /// <summary>
        /// The password system column
        /// </summary>
        public static SubjectImportSystemColumn Password = new SubjectImportSystemColumn("Password", SystemVariableEnum.Password.DataExportName);

        /// <summary>
        /// The email address system column
        /// </summary>
        public static SubjectImportSystemColumn Email = new SubjectImportSystemColumn("Email Address", SystemVariableEnum.Email.DataExportName);

        /// <summary>
        /// The is user active system column
        /// </summary>
        public static SubjectImportSystemColumn IsUserActive = new SubjectImportSystemColumn("Is User Active", SystemVariableEnum.IsUserActive.DataExportName);

        /// <summary>
        /// The receive notifications system column
        /// </summary>
        public static SubjectImportSystemColumn ReceiveNotifications = new SubjectImportSystemColumn("Receive Encounter Due Notifications", SystemVariableEnum.ReceiveNotifications.DataExportName);

        /// <summary>
        /// The project specific id system column
        /// </summary>
        public static SubjectImportSystemColumn ProjectSpecificId = new SubjectImportSystemColumn("Project Specific ID", SystemVariableEnum.ProjectSpecificId.DataExportName);
        #endregion

        #region Medication Columns
        /// <summary>
        /// The encounter date
        /// </summary>
        public static SubjectImportSystemColumn EncounterDate = new SubjectImportSystemColumn("Encounter Date", SystemVariableEnum.EncounterDate.DataExportName);

        /// <summary>
        /// The trade name
        /// </summary>
        public static SubjectImportSystemColumn TradeName = new SubjectImportSystemColumn("Trade Name", SystemVariableEnum.MedicationTradeName.DataExportName);

        /// <summary>
        /// The begin date
        /// </summary>
        public static SubjectImportSystemColumn BeginDate = new SubjectImportSystemColumn("Begin Date", SystemVariableEnum.MedicationBeginDate.DataExportName);

        /// <summary>
        /// The end date
        /// </summary>
        public static SubjectImportSystemColumn EndDate = new SubjectImportSystemColumn("End Date", SystemVariableEnum.MedicationEndDate.DataExportName);

        /// <summary>
        /// The medication dose
        /// </summary>
        public static SubjectImportSystemColumn MedicationDose = new SubjectImportSystemColumn("Medication Dose", SystemVariableEnum.MedicationDose.DataExportName);

        /// <summary>
        /// The frequency
        /// </summary>
        public static SubjectImportSystemColumn TimesPerDay= new SubjectImportSystemColumn("Times Per Day", SystemVariableEnum.MedicationTimesPerDay.DataExportName);

        /// <summary>
        /// The administration route
        /// </summary>
        public static SubjectImportSystemColumn AdministrationRoute = new SubjectImportSystemColumn("Administration Route", SystemVariableEnum.MedicationAdministrationRoute.DataExportName);

        /// <summary>
        /// The subject medication note
        /// </summary>
        public static SubjectImportSystemColumn SubjectMedicationNote = new SubjectImportSystemColumn("Subject Medication Note", SystemVariableEnum.SubjectMedicationNote.DataExportName);
        #endregion
    }
}
