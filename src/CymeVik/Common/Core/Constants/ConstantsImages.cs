/*
 * Maps UI actions and entity kinds to relative image file names, a few of them in entities/ or
 * commands/ subfolders. Several constants name the same file, yet each holds its own literal, so
 * changing one value leaves its look-alikes untouched. Because these are const fields, C# copies
 * their values into calling assemblies at compile time, so a changed value takes effect only after
 * dependents are rebuilt. The private constructor prevents instantiation.
 */
namespace CymeVik.Common.Core.Constants
{
    public class ConstantsImages
    {
        //////////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////////
        public const string ADVERSE_EVENT = "adverseEvent.gif";
        public const string BACK = "back.gif";
        /// <summary>
        /// BLANK and EMPTY are different files, blank.gif and empty.gif.
        /// </summary>
        public const string BLANK = "blank.gif";
        public const string BLUE_EXPLORER = "BlueExplorer.gif";
        public const string BLUE_HORIZONTAL_GRADIENT = "blueHorizontalGradient.gif";
        /// <summary>
        /// Names with an entities/ or commands/ prefix are in that subfolder, while bare names such
        /// as back.gif are not. The _16 suffix appears only on these subfolder images.
        /// </summary>
        public const string CALCULATED_VARIABLE = "entities/morphtng_16.gif";
        public const string CANCEL = "cancel.gif";
        public const string CHART = "chart.gif";
        public const string CHARTS_AND_REPORTS = "chartsAndReports.gif";
        /// <summary>
        /// The 12x15 variants are separate files from their plain counterparts, e.g.
        /// highPriority.gif versus highPriority_12x15.gif.
        /// </summary>
        public const string CHECKED_12x15 = "checked_12x15.gif";
        public const string CHECKBOX = "checkBox.gif";
        public const string CHECKBOX_UNCHECKED = "checkBoxUnchecked.gif";
        public const string CLEAR = "clear.gif";
        /// <summary>
        /// Same file as PICK_LIST_ELEMENT; editing either value does not change the other.
        /// </summary>
        public const string CODED_VALUE = "pickListElement.gif";
        public const string COLUMN_GROUP_BY = "columnGroupBy.gif";
        public const string COPY = "commands/copy_16.gif";
        public const string CREATE_NEW_VERSION = "createNewVersion.gif";
        public const string DISTRIBUTIONS = "distributions.gif";
        public const string DATA_SET = "entities/database_16.gif";
        public const string DATA_VIEW = "dataView.gif";
        public const string DATA_VIEW_ITEM = "dataViewItem.gif";
        public const string DELETE = "commands/delete_16.gif";
        public const string EDIT = "edit.gif";
        public const string EMPTY = "empty.gif";
        public const string ENCOUNTER = "encounter.gif";
        public const string ENROLL = "enroll.gif";
        public const string EXCEL = "excel.gif";
        public const string EXPORT = "commands/export_16.gif";
        public const string EXLUDE_ALL = "excludeAll.gif";
        public const string EDIT_EXPRESSION = "expression.gif";
        public const string FILE = "file.gif";
        public const string FILTER = "filter.gif";
        public const string GREEN_CIRCLE = "greenCircle.gif";
        /// <summary>
        /// The constant says GRAY, but the file is spelled greyCircle.gif. Any renamed file must
        /// match this value, not the constant name.
        /// </summary>
        public const string GRAY_CIRCLE = "greyCircle.gif";
        public const string GRAY_HORIZONTAL_GRADIENT = "grayHorizontalGradient.gif";
        public const string GROUP_BY = "groupBy.gif";
        public const string HIDE_ALL_VERSIONS = "hideAllVersions.gif";
        public const string HIGH_PRIORITY = "highPriority.gif";
        public const string HIGH_PRIORITY_12x15 = "highPriority_12x15.gif";
        public const string HISTORY = "history.gif";
        public const string INCLUDE_ALL = "includeAll.gif";
        public const string INFO = "info.gif";
        public const string INTERVAL = "interval.gif";
        /// <summary>
        /// LEFT_ARROW and RIGHT_ARROW point to .png files, and every other image here is a .gif.
        /// </summary>
        public const string LEFT_ARROW = "leftArrow.png";
        /// <summary>
        /// A .gif file, separate from the .png used by LEFT_ARROW.
        /// </summary>
        public const string LEFT_ARROW2 = "leftArrow2.gif";
        public const string LOW_PRIORITY = "lowPriority.gif";
        public const string LOW_PRIORITY_12x15 = "lowPriority_12x15.gif";
        public const string MEDICATION = "medication.gif";
        public const string MEDICATION_GROUP = "medicationGroup.gif";
        public const string MINUS = "minus.gif";
        public const string MISSING_VALUE = "missingValue.gif";
        public const string NEW = "new.gif";
        public const string NORMAL_TAB = "normalTab.gif";
        public const string NORMAL_PRIORITY = "normalPriority.gif";
        public const string NORMAL_PRIORITY_12x15 = "normalPriority_12x15.gif";
        public const string NOT_SIGNED = "notSigned.gif";
        public const string ORANGE_CIRCLE = "orangeCircle.gif";
        public const string PDF = "pdf.gif";
        public const string PICK_LIST_ELEMENT = "pickListElement.gif";
        public const string PLUS = "plus.gif";
        public const string PREVIEW = "preview.gif";
        public const string PRINT = "print.gif";
        /// <summary>
        /// PROJECT, PROJECT_SUBJECT_VARIABLE_GROUP and UNIVERSAL_PROJECT_VARIABLE_GROUP all resolve
        /// to entities/project_16.gif.
        /// </summary>
        public const string PROJECT = "entities/project_16.gif";
        public const string PROJECT_ENCOUNTER_VARIABLE_GROUP = "entities/calendar_month_16.gif";
        public const string PROJECT_SUBJECT_VARIABLE_GROUP = "entities/project_16.gif";
        public const string PUBLISH = "publish.gif";
        public const string RANDOMIZE = "randomize.gif";
        public const string RECODE = "entities/phong_shading_16.gif";
        public const string RED_CIRCLE = "redCircle.gif";
        public const string REFRESH = "refresh.gif";
        /// <summary>
        /// REMOVE_FROM_PROJECT, UNENROLL and UNSCREEN all share unenroll.gif.
        /// </summary>
        public const string REMOVE_FROM_PROJECT = "unenroll.gif";
        public const string REPORT = "report.gif";
        public const string RESET = "reset.gif";
        public const string REVERT = "revert.gif";
        public const string RIGHT_ARROW = "rightArrow.png";
        public const string ROLE = "role.gif";
        public const string SAVE = "save.gif";
        /// <summary>
        /// SCREEN reuses the ENROLL image, enroll.gif.
        /// </summary>
        public const string SCREEN = "enroll.gif";
        public const string SELECTED_TAB = "selectedTab.gif";
        public const string SAS = "sas.gif";
        public const string SHOW_ALL_VERSIONS = "showAllVersions.gif";
        public const string SHOW_GENERIC_NAME = "showGenericName.gif";
        public const string SHOW_TRADE_NAME = "showTradeName.gif";
        public const string SITE = "site.gif";
        public const string SIGNED = "signed.gif";
        public const string SPSS = "spss.gif";
        /// <summary>
        /// SUBJECT and UNIVERSAL_SUBJECT_VARIABLE_GROUP share entities/patient_16.gif.
        /// </summary>
        public const string SUBJECT = "entities/patient_16.gif";
        public const string TABLE = "table.gif";
        public const string TASK = "entities/boolean_field_16.gif";
        public const string TREATMENT_GROUP = "treatmentGroup.gif";
        public const string UNCHECKED_12x15 = "unchecked_12x15.gif";
        public const string UNENROLL = "unenroll.gif";
        public const string UNSCREEN = "unenroll.gif";
        public const string UNIVERSAL_PROJECT_VARIABLE_GROUP = "entities/project_16.gif";
        public const string UNIVERSAL_SUBJECT_VARIABLE_GROUP = "entities/patient_16.gif";
        public const string UNKNOWN = "unknown.gif";
        public const string UNPUBLISH = "unpublish.gif";
        public const string UNRANDOMIZE = "unrandomize.gif";
        public const string UPGRADE = "upgrade.gif";
        public const string USER = "user.gif";
        public const string USER_GROUP = "userGroup.gif";
        public const string VALIDATE = "validate.gif";
        public const string VARIABLE = "entities/circle_16.gif";
        public const string VARIABLE_GROUP = "entities/replicate_multiple_16.gif";
        public const string WEB_PREVIEW = "webPreview.gif";
        public const string WORD = "word.gif";
        /// <summary>
        /// WORKSPACE points to variableGroup.gif, a different file from the one VARIABLE_GROUP
        /// uses, entities/replicate_multiple_16.gif.
        /// </summary>
        public const string WORKSPACE = "variableGroup.gif";
        public const string YELLOW_CIRCLE = "yellowCircle.gif";
        //////////////////////////////////////// END CONSTANT VARIABLES ////////////////////////////////////

        private ConstantsImages()
        {
        }
    }
}
