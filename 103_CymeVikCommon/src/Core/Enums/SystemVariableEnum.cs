/*
 * Defines a closed set of built-in variables, each a single shared instance carrying a negative
 * id, a value type, an export code, a display text and a flag for use in expressions. Each
 * instance registers itself by export code while the static fields initialise, so GetByCode finds
 * it case-insensitively. GetByInt maps ids through its own hand-written switch, and
 * IsSystemVariable only tests whether an id lies in the reserved negative range. Because the two
 * lookups are kept apart, a new instance needs both a unique export code and a matching case in
 * GetByInt to be reachable both ways.
 */
namespace CymeVik.Common.Core.Enums
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Instances exist only through the static fields below, so each variable is one object and
    /// code can compare them by reference; the class has no Equals override.
    /// </summary>
    public sealed class SystemVariableEnum
    {
        private readonly int _systemVariableId;
        private readonly string _dataExportName;
        private readonly string _description;
        /// <summary>
        /// True for entries such as ReferenceId, SiteName, RandomizationId, the name fields and the
        /// screening, enrollment and encounter dates; false for the medication, user account and
        /// status entries.
        /// </summary>
        private readonly bool _allowedInExpression;
        private readonly VariableType _variableType;
        /// <summary>
        /// Must stay declared above the instance fields: static initialisers run in textual order
        /// and each constructor adds to this dictionary, so if it were still null the type
        /// initialiser would fail. Keys ignore case, so two export codes differing only in case
        /// would collide and make Add throw.
        /// </summary>
        private static readonly Dictionary<string, SystemVariableEnum> VariablesByCode = new Dictionary<string, SystemVariableEnum>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The ids used here run from -100 to -93000, all inside the range IsSystemVariable
        /// accepts; the fields are not in id order, so a new id must be checked against every
        /// entry, not just its neighbours.
        /// </summary>
        public static readonly SystemVariableEnum ScreeningStatus = new SystemVariableEnum(-90000, Enums.VariableType.Numeric, "ScrSt", "ScreeningStatus", false);
        public static readonly SystemVariableEnum Username = new SystemVariableEnum(-90100, Enums.VariableType.Text, "Username", "Username", false);
        public static readonly SystemVariableEnum EncounterSequence = new SystemVariableEnum(-93000, Enums.VariableType.Numeric, "EncounterSequence", "EncounterSequence", false);
        public static readonly SystemVariableEnum Email = new SystemVariableEnum(-90200, Enums.VariableType.Text, "UserEmail", "Email", false);
        public static readonly SystemVariableEnum Password = new SystemVariableEnum(-90300, Enums.VariableType.Text, "UserPassword", "Password", false);
        public static readonly SystemVariableEnum IsUserActive = new SystemVariableEnum(-90400, Enums.VariableType.Checkbox, "IsUserActive", "IsUserActive", false);
        public static readonly SystemVariableEnum ReceiveNotifications = new SystemVariableEnum(-90500, Enums.VariableType.Checkbox, "ReceiveNotifications", "ReceiveNotifications", false);
        public static readonly SystemVariableEnum MedicationTradeName = new SystemVariableEnum(-91000, Enums.VariableType.Text, "MedTradeName", "MedicationTradeName", false);
        public static readonly SystemVariableEnum MedicationBeginDate = new SystemVariableEnum(-91100, Enums.VariableType.Date, "MedBeginDate", "MedicationBeginDate", false);
        public static readonly SystemVariableEnum MedicationEndDate = new SystemVariableEnum(-91200, Enums.VariableType.Date, "MedEndDate", "MedicationEndDate", false);
        public static readonly SystemVariableEnum MedicationDose = new SystemVariableEnum(-91300, Enums.VariableType.Numeric, "MedDose", "MedicationDose", false);
        public static readonly SystemVariableEnum MedicationTimesPerDay = new SystemVariableEnum(-91400, Enums.VariableType.Numeric, "MedTimesPerDay", "MedicationTimesPerDay", false);
        public static readonly SystemVariableEnum MedicationAdministrationRoute = new SystemVariableEnum(-91500, Enums.VariableType.Text, "MedAdminRoute", "MedicationAdministrationRoute", false);
        public static readonly SystemVariableEnum MedicationIndication = new SystemVariableEnum(-91700, Enums.VariableType.Text, "Indication", "Indication", false);
        public static readonly SystemVariableEnum MedicationClassName = new SystemVariableEnum(-91800, Enums.VariableType.Text, "MedicationClassName", "MedicationClassName", false);
        public static readonly SystemVariableEnum SubjectMedicationNote = new SystemVariableEnum(-91600, Enums.VariableType.Text, "SubjectMedNote", "SubjectMedicationNote", false);
        public static readonly SystemVariableEnum ReferenceId = new SystemVariableEnum(-100, Enums.VariableType.Text, "ReferenceID", "Reference ID", true);
        public static readonly SystemVariableEnum ProjectSpecificId = new SystemVariableEnum(-150, Enums.VariableType.Text, "ProjectSpecificID", "Project Specific ID", true);
        public static readonly SystemVariableEnum AllowDoubleDataEntry = new SystemVariableEnum(-175, Enums.VariableType.Checkbox, "DDE", "Allow Double Data Entry", false);
        public static readonly SystemVariableEnum SiteName = new SystemVariableEnum(-200, Enums.VariableType.Text, "SiteName", "Site Name", true);
        public static readonly SystemVariableEnum SiteCode = new SystemVariableEnum(-201, Enums.VariableType.Text, "SiteCode", "Site Code", false);
        public static readonly SystemVariableEnum Site = new SystemVariableEnum(-205, Enums.VariableType.DropDownList, "Site", "Site (Categorical)", false);
        public static readonly SystemVariableEnum ScreeningDate = new SystemVariableEnum(-225, Enums.VariableType.Date, "ScreeningDate", "Screening Date", true);
        public static readonly SystemVariableEnum EnrollmentDate = new SystemVariableEnum(-226, Enums.VariableType.Date, "EnrollmentDate", "Enrollment Date", true);
        public static readonly SystemVariableEnum EnrollmentStatusId = new SystemVariableEnum(-230, Enums.VariableType.DropDownList, "EnrollmentStatusID", "Enrollment Status ID", false);
        public static readonly SystemVariableEnum RandomizationId = new SystemVariableEnum(-250, Enums.VariableType.Text, "RandomizationID", "Randomization ID", true);
        public static readonly SystemVariableEnum TreatmentCode = new SystemVariableEnum(-252, Enums.VariableType.Text, "TreatmentCode", "Treatment Code", true);
        public static readonly SystemVariableEnum TreatmentDisplayName = new SystemVariableEnum(-254, Enums.VariableType.Text, "TreatmentDisplayName", "Treatment Display Name", false);
        public static readonly SystemVariableEnum TreatmentName = new SystemVariableEnum(-256, Enums.VariableType.Text, "TreatmentName", "Treatment Name", false);
        public static readonly SystemVariableEnum ProjectVariablesCompletionStatusId = new SystemVariableEnum(-260, Enums.VariableType.DropDownList, "ProjectCompletionStatus", "Project Variables Completion Status", false);
        public static readonly SystemVariableEnum ProjectVariablesCompletionStatusName = new SystemVariableEnum(-261, Enums.VariableType.Text, "ProjectCompletionStatusName", "Project Variables Completion Status Name", false);
        public static readonly SystemVariableEnum LastName = new SystemVariableEnum(-300, Enums.VariableType.Text, "LastName", "LastName", true);
        public static readonly SystemVariableEnum MiddleInitial = new SystemVariableEnum(-350, Enums.VariableType.Text, "MiddleInitial", "MiddleInitial", true);
        public static readonly SystemVariableEnum FirstName = new SystemVariableEnum(-400, Enums.VariableType.Text, "FirstName", "FirstName", true);
        public static readonly SystemVariableEnum IntervalSequence = new SystemVariableEnum(-500, Enums.VariableType.Numeric, "IntervalSequence", "IntervalSequence", false);
        public static readonly SystemVariableEnum IntervalName = new SystemVariableEnum(-600, Enums.VariableType.Text, "IntervalName", "IntervalName", true);
        public static readonly SystemVariableEnum Interval = new SystemVariableEnum(-625, Enums.VariableType.DropDownList, "Interval", "Interval", false);
        public static readonly SystemVariableEnum EncounterDate = new SystemVariableEnum(-700, Enums.VariableType.Date, "EncounterDate", "EncounterDate", true);
        public static readonly SystemVariableEnum EncounterExpectedDate = new SystemVariableEnum(-800, Enums.VariableType.Date, "EncounterExpectedDate", "EncounterExpectedDate", false);
        public static readonly SystemVariableEnum Delta = new SystemVariableEnum(-900, Enums.VariableType.Numeric, "Delta", "Delta", false);
        public static readonly SystemVariableEnum IntervalStatusId = new SystemVariableEnum(-1000, Enums.VariableType.DropDownList, "IntervalStatusID", "IntervalStatusID", false);
        public static readonly SystemVariableEnum IntervalStatusName = new SystemVariableEnum(-1100, Enums.VariableType.Text, "IntervalStatusName", "IntervalStatusName", false);
        public static readonly SystemVariableEnum EncounterVariablesCompletionStatusId = new SystemVariableEnum(-1200, Enums.VariableType.DropDownList, "EncounterCompletionStatus", "Encounter Variables Completion Status", false);
        public static readonly SystemVariableEnum EncounterVariablesCompletionStatusName = new SystemVariableEnum(-1300, Enums.VariableType.Text, "EncounterCompletionStatusName", "Encounter Variables Completion Status Name", false);
        public static readonly SystemVariableEnum SubjectPhoto = new SystemVariableEnum(-430, Enums.VariableType.Document, "SubjectPhoto", "SubjectPhoto", false);

        /// <summary>
        /// Called only from the static field initialisers. Registration is the last step, so a
        /// duplicate export code makes Add throw and the whole type fails to initialise.
        /// </summary>
        private SystemVariableEnum(int systemVariableId, VariableType variableType, string dataExportName, string description, bool allowedInExpression)
        {
            this._systemVariableId = systemVariableId;
            this._dataExportName = dataExportName;
            this._description = description;
            this._allowedInExpression = allowedInExpression;
            this._variableType = variableType;
            VariablesByCode.Add(dataExportName, this);
        }

        /// <summary>
        /// Looks up by DataExportName, not by Description, ignoring case: "scrst" returns
        /// ScreeningStatus, while "ScreeningStatus" returns null because that text is only its
        /// description. Unknown codes give null; a null code makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public static SystemVariableEnum GetByCode(string code)
        {
            SystemVariableEnum variable;
            return VariablesByCode.TryGetValue(code, out variable) ? variable : null;
        }

        /// <summary>
        /// Pure range test with both ends excluded: -1 and -99998 pass, 0 and -99999 do not. A
        /// passing id need not belong to any instance (for example -5), and GetByInt throws for
        /// such ids.
        /// </summary>
        public static bool IsSystemVariable(int variableId)
        {
            return variableId < 0 && variableId > -99999;
        }

        /// <summary>
        /// Maps an id to its instance with a switch kept separate from the code dictionary; -250
        /// returns RandomizationId. Any id without a case, including every positive id, ends in an
        /// exception rather than null, unlike GetByCode.
        /// </summary>
        public static SystemVariableEnum GetByInt(int systemVariableId)
        {
            switch (systemVariableId)
            {
                case -91600:
                    return SubjectMedicationNote;

                case -91500:
                    return MedicationAdministrationRoute;

                case -91400:
                    return MedicationTimesPerDay;

                case -91300:
                    return MedicationDose;

                case -91200:
                    return MedicationEndDate;

                case -91100:
                    return MedicationBeginDate;

                case -91000:
                    return MedicationTradeName;

                case -90500:
                    return ReceiveNotifications;

                case -90400:
                    return IsUserActive;

                case -90300:
                    return Password;

                case -90200:
                    return Email;

                case -90100:
                    return Username;

                case -90000:
                    return ScreeningStatus;

                case -93000:
                    return EncounterSequence;

                case -91800:
                    return MedicationClassName;

                case -91700:
                    return MedicationIndication;

                case -1300:
                    return EncounterVariablesCompletionStatusName;

                case -1200:
                    return EncounterVariablesCompletionStatusId;

                case -1100:
                    return IntervalStatusName;

                case -1000:
                    return IntervalStatusId;

                case -900:
                    return Delta;

                case -800:
                    return EncounterExpectedDate;

                case -700:
                    return EncounterDate;

                case -625:
                    return Interval;

                case -600:
                    return IntervalName;

                case -500:
                    return IntervalSequence;

                case -430:
                    return SubjectPhoto;

                case -400:
                    return FirstName;

                case -350:
                    return MiddleInitial;

                case -300:
                    return LastName;

                case -261:
                    return ProjectVariablesCompletionStatusName;

                case -260:
                    return ProjectVariablesCompletionStatusId;

                case -256:
                    return TreatmentName;

                case -254:
                    return TreatmentDisplayName;

                case -252:
                    return TreatmentCode;

                case -250:
                    return RandomizationId;

                case -230:
                    return EnrollmentStatusId;

                case -226:
                    return EnrollmentDate;

                case -225:
                    return ScreeningDate;

                case -205:
                    return Site;

                case -201:
                    return SiteCode;

                case -200:
                    return SiteName;

                case -175:
                    return AllowDoubleDataEntry;

                case -150:
                    return ProjectSpecificId;

                case -100:
                    return ReferenceId;
            }
            // Same exception type that VariableType.GetByInt throws for unknown type ids, so one
            // catch block covers both lookups.
            throw new InvalidVariableTypeException("Unexpected SystemVariableId: " + systemVariableId);
        }

        public int SystemVariableId =>
            this._systemVariableId;

        public bool AllowedInExpression =>
            this._allowedInExpression;

        /// <summary>
        /// Key used for registration and GetByCode; for Email it is "UserEmail", not "Email".
        /// </summary>
        public string DataExportName =>
            this._dataExportName;

        /// <summary>
        /// Display text; for some entries it equals the export code (Username), for others it
        /// differs in spacing or wording (SiteName against "Site Name", DDE against "Allow Double
        /// Data Entry").
        /// </summary>
        public string Description =>
            this._description;

        /// <summary>
        /// Returns the same field as SystemVariableId.
        /// </summary>
        public int IntValue =>
            this._systemVariableId;

        /// <summary>
        /// One of the shared VariableType instances, so it can be compared by reference with
        /// VariableType.Date and the other members.
        /// </summary>
        public VariableType VariableType =>
            this._variableType;
    }
}
