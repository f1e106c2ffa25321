/*
 * Holds a fixed catalogue of the non-variable columns a subject import sheet can carry, covering
 * subject and account fields, encounter fields, medication fields and randomization or treatment
 * fields. Each entry pairs a sheet heading with a SystemVariableEnum entry. Because the
 * constructor is private, these static fields are the only instances, so entries can be compared
 * by reference. IsNameEqual lets a heading match either the display name or the system variable's
 * export name, ignoring case.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    public sealed class SubjectImportSystemColumn
    {
        public static readonly SubjectImportSystemColumn ReferenceId = new SubjectImportSystemColumn("Reference ID", SystemVariableEnum.ReferenceId);
        public static readonly SubjectImportSystemColumn EnrollmentDate = new SubjectImportSystemColumn("Enrollment Date", SystemVariableEnum.EnrollmentDate);
        public static readonly SubjectImportSystemColumn FirstName = new SubjectImportSystemColumn("First Name", SystemVariableEnum.FirstName);
        public static readonly SubjectImportSystemColumn MiddleInitial = new SubjectImportSystemColumn("Middle Initial", SystemVariableEnum.MiddleInitial);
        public static readonly SubjectImportSystemColumn LastName = new SubjectImportSystemColumn("Last Name", SystemVariableEnum.LastName);
        public static readonly SubjectImportSystemColumn SiteCode = new SubjectImportSystemColumn("Site Code", SystemVariableEnum.SiteCode);
        public static readonly SubjectImportSystemColumn Username = new SubjectImportSystemColumn("Username", SystemVariableEnum.Username);
        public static readonly SubjectImportSystemColumn Password = new SubjectImportSystemColumn("Password", SystemVariableEnum.Password);
        public static readonly SubjectImportSystemColumn Email = new SubjectImportSystemColumn("Email Address", SystemVariableEnum.Email);
        public static readonly SubjectImportSystemColumn Verified = new SubjectImportSystemColumn("Email Address Verified", SystemVariableEnum.Verified);
        public static readonly SubjectImportSystemColumn IsUserActive = new SubjectImportSystemColumn("Is User Active", SystemVariableEnum.IsUserActive);
        public static readonly SubjectImportSystemColumn ReceiveEmailNotifications = new SubjectImportSystemColumn("Receive Email Notifications", SystemVariableEnum.ReceiveEmailNotifications);
        public static readonly SubjectImportSystemColumn ScreeningDate = new SubjectImportSystemColumn("Screening Date", SystemVariableEnum.ScreeningDate);
        public static readonly SubjectImportSystemColumn ProjectSpecificId = new SubjectImportSystemColumn("Project Specific ID", SystemVariableEnum.ProjectSpecificId);
        public static readonly SubjectImportSystemColumn RewardPoints = new SubjectImportSystemColumn("Reward Points", SystemVariableEnum.RewardPoints);

        public static readonly SubjectImportSystemColumn EncounterDate = new SubjectImportSystemColumn("Encounter Date", SystemVariableEnum.EncounterDate);
        public static readonly SubjectImportSystemColumn EncounterSequence = new SubjectImportSystemColumn("Encounter Sequence", SystemVariableEnum.EncounterSequence);
        /// <summary>
        /// Shares the heading "Reward Points" with RewardPoints, so a heading with that text
        /// satisfies IsNameEqual for both entries. Telling them apart depends on which set of
        /// columns the caller checks.
        /// </summary>
        public static readonly SubjectImportSystemColumn EncounterRewardPoints = new SubjectImportSystemColumn("Reward Points", SystemVariableEnum.EncounterRewardPoints);
        public static readonly SubjectImportSystemColumn IntersectedEncounterName = new SubjectImportSystemColumn("Intersected Encounter Name", SystemVariableEnum.IntersectedEncounterName);
        public static readonly SubjectImportSystemColumn IntersectedEncounterSequence = new SubjectImportSystemColumn("Intersected Encounter Sequence", SystemVariableEnum.IntersectedEncounterSequence );

        public static readonly SubjectImportSystemColumn TradeName = new SubjectImportSystemColumn("Trade Name", SystemVariableEnum.MedicationTradeName);
        public static readonly SubjectImportSystemColumn BeginDate = new SubjectImportSystemColumn("Begin Date", SystemVariableEnum.MedicationBeginDate);
        public static readonly SubjectImportSystemColumn EndDate = new SubjectImportSystemColumn("End Date", SystemVariableEnum.MedicationEndDate);
        public static readonly SubjectImportSystemColumn MedicationDose = new SubjectImportSystemColumn("Dose", SystemVariableEnum.MedicationDose);
        public static readonly SubjectImportSystemColumn TimesPerDay = new SubjectImportSystemColumn("Times Per Day", SystemVariableEnum.MedicationTimesPerDay);
        public static readonly SubjectImportSystemColumn AdministrationRoute = new SubjectImportSystemColumn("Administration Route", SystemVariableEnum.MedicationAdministrationRoute);
        public static readonly SubjectImportSystemColumn Indication = new SubjectImportSystemColumn("Indication", SystemVariableEnum.MedicationIndication);
        public static readonly SubjectImportSystemColumn SubjectMedicationNote = new SubjectImportSystemColumn("Note", SystemVariableEnum.SubjectMedicationNote);
        public static readonly SubjectImportSystemColumn MedicationClassName = new SubjectImportSystemColumn("Medication Class", SystemVariableEnum.MedicationClassName);

        public static readonly SubjectImportSystemColumn RandomizationId = new SubjectImportSystemColumn("Randomization ID", SystemVariableEnum.RandomizationId );
        public static readonly SubjectImportSystemColumn TreatmentCode = new SubjectImportSystemColumn("Treatment Code", SystemVariableEnum.TreatmentCode );
        public static readonly SubjectImportSystemColumn TreatmentDisplayName = new SubjectImportSystemColumn("Treatment Display Name", SystemVariableEnum.TreatmentDisplayName );
        public static readonly SubjectImportSystemColumn TreatmentName = new SubjectImportSystemColumn("Treatment Name", SystemVariableEnum.TreatmentName );

        /// <summary>
        /// Private, so no instances exist beyond the static fields above.
        /// </summary>
        private SubjectImportSystemColumn(string fullName, SystemVariableEnum systemVariable)
        {
            FullName = fullName;
            SystemVariable = systemVariable;
        }

        /// <summary>
        /// Taken from the system variable on every read, so it always matches that enum entry's
        /// export name.
        /// </summary>
        public string DataExportName
        {
            get { return SystemVariable.DataExportName; }
        }

        public string FullName { get; private set; }
        public SystemVariableEnum SystemVariable { get; private set; }

        /// <summary>
        /// Compares against the display name first and then the export name, both ignoring case.
        /// For example, "reference id" matches ReferenceId through its FullName "Reference ID".
        /// </summary>
        public bool IsNameEqual(string variableName)
        {
            if (StringUtils.IsEqualIgnoreCase(FullName, variableName)) return true;
            if (StringUtils.IsEqualIgnoreCase(DataExportName, variableName)) return true;
            return false;
        }
    }
}
