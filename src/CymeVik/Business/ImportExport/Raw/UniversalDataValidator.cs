/*
 * Checks an export archive of CSV tables against data already stored for one customer before
 * import, and writes nothing to the target. Validate reads the tables in a fixed order:
 * medications, medication classes, portals, sites, users, variable groups with their variables,
 * subjects, then subject values and subject medications. Each step matches incoming rows to target
 * records by code, name or global id and adds to the new and matched counters on the shared
 * results object. It records source-to-target id pairs in Map and in narrower lookups, and adds an
 * error for each field that differs. Later steps read lookups filled by earlier ones, so the order
 * matters.
 */
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.ImportExport;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.Medications;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Security;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Variable = CymeVik.Business.Variables.Variable;
using VariableGroup = CymeVik.Business.Variables.VariableGroup;
using VariableMissingValue = CymeVik.Business.Variables.VariableMissingValue;
using VariablePickListElement = CymeVik.Business.Variables.VariablePickListElement;

namespace CymeVik.Business.ImportExport.Raw
{
    using User = CymeVik.Business.Security.User;
    /// <summary>
    /// One instance holds the state for one archive. Its lookups only grow, and their Add calls
    /// reject repeated keys, so each Validate run needs a fresh validator. The internal overloads
    /// that take a CsvReader and delegates let the matching logic run without the zip file or the
    /// service locator.
    /// </summary>
    public class UniversalDataValidator
    {
        /// <summary>
        /// Most of these names play two roles: the name plus ".csv" is the archive entry that is
        /// read, and the same text is passed as the entity name in errors.
        /// </summary>
        private const string Medication = "Medication";
        private const string MedicationClass = "MedicationClass";
        private const string MissingValue = "VariableMissingValue";
        private const string PickList = "VariablePickListElement";
        private const string Portal = "Portal";
        private const string Site = "Site";
        private const string Subject = "Subject";
        private const string SubjectMedication = "SubjectMedication";
        private const string SubjectVariableInProject = "SubjectVariableInProject";
        private const string SubjectVariableValue = "SubjectVariableValue";
        private const string Variable = "Variable";
        private const string Users = "Users";
        private const string VariableExpression = "VariableExpression";
        private const string VariableGroup = "VariableGroup";
        private const string VariableGroupExpression = "VariableGroupExpression";
        /// <summary>
        /// When true, portal codes are not checked and the usernames of new subjects are not
        /// checked. Users owned by another customer are dropped silently instead of producing a
        /// code-taken error.
        /// </summary>
        private readonly bool _autoCorrectCodes;
        /// <summary>
        /// When true, an existing user whose primary customer is not _customerId can still match by
        /// username.
        /// </summary>
        private readonly bool _matchUsernameAcrossCustomers;
        private readonly int _customerId;
        /// <summary>
        /// When true, matched users are still counted and mapped, but their fields are not
        /// compared.
        /// </summary>
        private readonly bool _skipUsersThatExist;
        /// <summary>
        /// The keys carry the source variable group global ids that decide which VariableGroup rows
        /// are checked. The value for each key supplies the target group identity used to load that
        /// group.
        /// </summary>
        private readonly IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> _variableGroupMapping;
        /// <summary>
        /// Maps a source username to a target username. The comparer ignores case, so "abc" and
        /// "ABC" share one entry.
        /// </summary>
        private readonly IDictionary<string, string> _usernameMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Source usernames whose fields are not compared. The check uses the username as read from
        /// the file, not the mapped name.
        /// </summary>
        private readonly HashSet<string> _usersToSkipOnImport = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Shared counters of new and matched rows per entity kind, raised as each table is read.
        /// </summary>
        private readonly ProjectImportResults _results;

        /// <summary>
        /// Errors build up across every step and none of them stops validation, so one archive can
        /// yield many.
        /// </summary>
        internal IList<CymeVik.Common.Core.Errors.CymeVikError> Errors { get; } = new List<CymeVikError>();
        /// <summary>
        /// Maps the source global id to the target global id for every matched entity of every
        /// kind, all in one dictionary. Add throws on a repeated source id, so each source id can
        /// be mapped only once.
        /// </summary>
        public IDictionary<Guid, Guid> Map { get; } = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Maps the source variable id, read from SourceVariableId, to the target variable id.
        /// </summary>
        public IDictionary<int, int> VariableIdMapping { get; } = new Dictionary<int, int>();
        /// <summary>
        /// Holds only subjects that already exist on the target. ValidateSubjectValues and
        /// ValidateSubjectMedication skip any subject not listed here.
        /// </summary>
        internal IDictionary<Guid, int> SubjectGlobalIdToSubjectId { get; } = new Dictionary<Guid, int>();
        /// <summary>
        /// Gives the reference id used to name a subject in count, not-found and value errors.
        /// </summary>
        internal IDictionary<int, string> SubjectIdToReferenceId { get; } = new Dictionary<int, string>();
        /// <summary>
        /// Lets CompareSubjectVariableValues pick the column and the conversion for a value from
        /// its target variable id.
        /// </summary>
        internal IDictionary<int, VariableType> VariableIdToType { get; } = new Dictionary<int, VariableType>();
        /// <summary>
        /// Maps a source current-variable global id to a target variable id. It is filled during
        /// variable validation and read by the subject value steps.
        /// </summary>
        internal IDictionary<Guid, int> CurrentVariableGlobalIdToVariableId { get; } = new Dictionary<Guid, int>();
        /// <summary>
        /// Filled by medication validation. ValidateSubjectMedication does nothing while this is
        /// empty.
        /// </summary>
        internal IDictionary<Guid, int> MedicationGlobalIdToMedicationId { get; } = new Dictionary<Guid, int>();
        /// <summary>
        /// Source subject global ids whose target subject already has at least one medication row.
        /// </summary>
        public HashSet<Guid> SubjectsWithMedications { get; } = new HashSet<Guid>();
        /// <summary>
        /// Pairs of source subject global id and current variable global id whose value row exists
        /// on the target and was compared.
        /// </summary>
        internal HashSet<SubjectVariableValueMatch> SubjectVariableValueMatches { get; } = new HashSet<SubjectVariableValueMatch>();

        /// <summary>
        /// Copies the two optional collections into case-insensitive containers, so null for either
        /// means no mapping or no skips. Two mapping keys that differ only by case make Add throw.
        /// </summary>
        public UniversalDataValidator(int customerId, IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> variableGroupMapping,
            bool autoCorrectCodes, bool matchUsernameAcrossCustomers,
            IDictionary<string, string> usernameMapping, IEnumerable<string> usersToSkipOnImport, bool skipUsersThatExist, ProjectImportResults results)
        {
            _customerId = customerId;
            _variableGroupMapping = variableGroupMapping;
            _skipUsersThatExist = skipUsersThatExist;
            _autoCorrectCodes = autoCorrectCodes;
            _matchUsernameAcrossCustomers = matchUsernameAcrossCustomers;
            if (usersToSkipOnImport != null)
            {
                foreach (var username in usersToSkipOnImport)
                {
                    _usersToSkipOnImport.Add(username);
                }
            }
            if (usernameMapping != null)
            {
                foreach (var kp in usernameMapping)
                {
                    _usernameMapping.Add(kp);
                }
            }
            _results = results;
        }

        /// <summary>
        /// Runs the steps in the order later steps rely on. Medications fill
        /// MedicationGlobalIdToMedicationId before subject medications read it. Variable groups
        /// fill the variable lookups and subjects fill the subject lookups before subject values
        /// use them. Returns the same Errors list that the instance keeps.
        /// </summary>
        public IList<CymeVik.Common.Core.Errors.CymeVikError> Validate(ZipFile zipFile)
        {
            ValidateMedications(zipFile);
            ValidateMedicationClasses(zipFile);
            ValidatePortals(zipFile);
            ValidateSites(zipFile);
            // Users are mapped before subjects, but subjects map their own user ids separately
            // from what they read in Subject.csv.
            ValidateUsers(zipFile);
            ValidateVariableGroups(zipFile);
            // Must run before both subject value and subject medication checks, because those skip
            // every subject that this step did not match.
            ValidateSubjects(zipFile);
            ValidateSubjectValues(zipFile);
            ValidateSubjectMedications(zipFile);
            return Errors;
        }

        /// <summary>
        /// Reads MedicationClassName from each row and compares names ignoring case, both within
        /// the file and against the target. Example: rows "Statins" and "STATINS" give a source
        /// duplicate error on the second row. A name held by two target classes gives a target
        /// error, and a name held by none counts as new. Only a name with a single target match is
        /// compared and mapped.
        /// </summary>
        internal void ValidateMedicationClasses(CsvReader reader, IList<MedicationClass> medicationClasses)
        {
            var importedMedicationClassNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            while (reader.NextLine())
            {
                var medicationClassName = reader["MedicationClassName"];
                // A duplicate row is skipped before any lookup, so only the first row with a given
                // name can be counted, compared or mapped.
                if (importedMedicationClassNames.Contains(medicationClassName))
                {
                    AddMultipleMedicationClassNamesError("source", medicationClassName);
                    continue;
                };
                importedMedicationClassNames.Add(medicationClassName);
                var matchingMedicationClasses = medicationClasses
                    .Where(c => string.Equals(medicationClassName, c.MedicationClassName, StringComparison.OrdinalIgnoreCase))
                    .ToList();
                if (matchingMedicationClasses.Count == 0)
                {
                    _results.NewMedicationClassCount++;
                    continue;
                }
                // An ambiguous target name is reported and left unmapped. It is also not counted
                // as new or matched.
                if (matchingMedicationClasses.Count > 1)
                {
                    AddMultipleMedicationClassNamesError("target", medicationClassName);
                    continue;
                }
                _results.MatchedMedicationClassCount++;
                CompareMedicationClass(reader, matchingMedicationClasses[0]);
                Map.Add(new Guid(reader["GlobalId"]), matchingMedicationClasses[0].GlobalId);
            }
        }

        /// <summary>
        /// Loads every medication class of the customer once, then checks MedicationClass.csv
        /// against that list.
        /// </summary>
        internal void ValidateMedicationClasses(ZipFile zipFile)
        {
            var medicationClasses = ServiceLocator<IMedicationServices>.Instance.GetAllClassesForCustomer(_customerId);
            using (var stream = ZipUtils.ExtractFile(zipFile, MedicationClass + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateMedicationClasses(reader, medicationClasses);
            }
        }

        /// <summary>
        /// Matches each TradeName against the customer's medications, ignoring case. Unmatched
        /// names count as new. ToDictionary throws if two target medications share a trade name
        /// when case is ignored.
        /// </summary>
        internal void ValidateMedications(CsvReader reader, IList<Medication> medications)
        {
            var medicationsDictionary = medications.ToDictionary(m => m.TradeName, StringComparer.OrdinalIgnoreCase);
            while (reader.NextLine())
            {
                var tradeName = reader["TradeName"];
                Medication medication;
                if (!medicationsDictionary.TryGetValue(tradeName, out medication))
                {
                    _results.NewMedicationCount++;
                    continue;
                }
                _results.MatchedMedicationCount++;
                CompareMedication(reader, medication);
                // Both dictionaries use Add, so a repeated source GlobalId throws. This lookup is
                // what lets ValidateSubjectMedication resolve the medication on each of its lines.
                MedicationGlobalIdToMedicationId.Add(new Guid(reader["GlobalId"]), medication.MedicationId);
                Map.Add(new Guid(reader["GlobalId"]), medication.GlobalId);
            }
        }

        /// <summary>
        /// Takes the missing value lines of one variable from the pre-filtered set and reports a
        /// count mismatch when the source and target counts differ. It then matches each line by
        /// its begin value. A count mismatch does not stop the matching, so each unmatched line
        /// also gets its own not-found error.
        /// </summary>
        internal void ValidateMissingValues(Guid variableGlobalId, string variableCode,
            IList<VariableMissingValue> missingValues, ICollection<ParsedImportLine> missingValueData)
        {
            var matchingIncomingMissingValues = new List<ParsedImportLine>();
            foreach (var missingValueLine in missingValueData)
            {
                // Every line's VariableGlobalId is parsed to a Guid, so a malformed id throws even
                // for lines of other variables.
                if (variableGlobalId != new Guid(missingValueLine["VariableGlobalId"]))
                {
                    continue;
                }
                matchingIncomingMissingValues.Add(missingValueLine);
            }
            if (matchingIncomingMissingValues.Count != missingValues.Count)
            {
                AddCountMismatchError(MissingValue, Variable, variableCode);
            }
            foreach (var missingValueLine in matchingIncomingMissingValues)
            {
                // double.Parse uses the current culture. Begin values match when they differ by
                // less than 0.0001: 99 matches 99.00005 but not 99.001. The first target value
                // within range is taken.
                var beginValue = double.Parse(missingValueLine["MissingValueBegin"]);
                var missingValue = missingValues.FirstOrDefault(v => Math.Abs(v.BeginValue - beginValue) < 0.0001);
                if (missingValue == null)
                {
                    AddNotFoundError(MissingValue, beginValue.ToString(CultureInfo.InvariantCulture), Variable, variableCode);
                    continue;
                }
                var currentVariableMissingValueGlobalId = new Guid(missingValueLine["GlobalId"]);
                var referencedVariableMissingValueGlobalId = missingValue.GlobalId;
                // The target GlobalId is stored as text, so it is parsed into a Guid before
                // mapping.
                Map.Add(currentVariableMissingValueGlobalId, new Guid(referencedVariableMissingValueGlobalId));
                CompareMissingValue(variableCode, missingValue, missingValueLine);
            }
        }

        /// <summary>
        /// Follows the same flow as ValidateMissingValues, but matches on
        /// VariablePickListElementValue with the same 0.0001 tolerance and the same count check.
        /// </summary>
        internal void ValidatePicklists(Guid variableGlobalId, string variableCode,
            IList<VariablePickListElement> pickLists, ICollection<ParsedImportLine> pickListData)
        {
            var matchingIncomingPicklists = new List<ParsedImportLine>();
            foreach (var pickListLine in pickListData)
            {
                if (variableGlobalId != new Guid(pickListLine["VariableGlobalId"]))
                {
                    continue;
                }
                matchingIncomingPicklists.Add(pickListLine);
            }
            if (matchingIncomingPicklists.Count != pickLists.Count)
            {
                AddCountMismatchError(PickList, Variable, variableCode);
            }
            foreach (var pickListLine in matchingIncomingPicklists)
            {
                var pickListValue = double.Parse(pickListLine["VariablePickListElementValue"]);
                var pickList = pickLists.FirstOrDefault(v => Math.Abs(v.PickListElementValue - pickListValue) < 0.0001);
                if (pickList == null)
                {
                    AddNotFoundError(PickList, pickListValue.ToString(CultureInfo.InvariantCulture), Variable, variableCode);
                    continue;
                }
                var currentVariablePicklistGlobalId = new Guid(pickListLine["GlobalId"]);
                // Each picklist line carries two ids: its own id and the id of the current element
                // it points to. Both are mapped, to the matched element's GlobalId and to its
                // CurrentVariablePickListElementGlobalId, so one line adds two Map entries.
                var referencedVariablePicklistGlobalId = new Guid(pickListLine["CurrentVariablePickListElementGlobalId"]);
                var fromDatabase = pickList;

                Map.Add(currentVariablePicklistGlobalId, new Guid(fromDatabase.GlobalId));
                Map.Add(referencedVariablePicklistGlobalId, new Guid(fromDatabase.CurrentVariablePickListElementGlobalId));
                ComparePickList(variableCode, pickList, pickListLine);
            }
        }

        /// <summary>
        /// Only looks for clashes: every Code in the file that already resolves to a portal gives a
        /// code-taken error. With auto-correct on, the file is not read at all. No portal is
        /// counted or mapped here. The null passed with the code is the SqlContext argument.
        /// </summary>
        internal void ValidatePortals(CsvReader reader, Func<string, SqlContext, Portal> getPortalByCode)
        {
            if (_autoCorrectCodes)
            {
                return;
            }
            while (reader.NextLine())
            {
                var code = reader["Code"];
                if (getPortalByCode(code, null) != null)
                {
                    AddCodeTakenError(Portal, code);
                }
            }
        }

        /// <summary>
        /// Looks up each SiteCode within this customer. An unknown code counts as new; a known one
        /// is compared field by field and mapped by GlobalId.
        /// </summary>
        internal void ValidateSites(CsvReader reader, Func<int, string, Site> getSiteByCode)
        {
            while (reader.NextLine())
            {
                var code = reader["SiteCode"];
                var site = getSiteByCode(_customerId, code);
                if (site == null)
                {
                    _results.NewSiteCount++;
                    continue;
                }
                _results.MatchedSiteCount++;
                CompareSite(reader, site);
                Map.Add(new Guid(reader["GlobalId"]), site.GlobalId);
            }
        }

        /// <summary>
        /// Walks SubjectMedication.csv one line at a time and groups the lines by subject as it
        /// goes. When the subject changes, it loads the target rows for the new subject and settles
        /// the count for the previous one. This relies on each subject's lines being next to each
        /// other. A subject that appears again after another has its rows reloaded and its count
        /// restarted.
        /// </summary>
        internal void ValidateSubjectMedication(CsvReader reader, Func<int, SubjectMedicationDataSet.SubjectMedicationDataTable> getSubjectMedications)
        {
            SubjectMedicationDataSet.SubjectMedicationDataTable subjectMedicationData = null;
            int? lastSubjectId = null;
            // Number of file lines seen for the current subject. It is set to 1 on the subject's
            // first line and raised on each later line, whether or not that line matches.
            var totalMatches = 0;
            string currentLineReferenceId = "";
            // Cleared when any line of the current subject finds no target row. The count check is
            // then skipped for that subject, because the line already has its own error.
            var foundAllMatches = true;
            var subjectMedicationData_NotNullAndCountNot0 = false;

            // With no matched medications, no line could match a target row, so the whole file is
            // skipped.
            if (MedicationGlobalIdToMedicationId.Count == 0)
            {
                return;
            }
            while (reader.NextLine())
            {
                // We're iterating through the file 1 line at a time, but we need to do special processing
                // any time the subject id changes from the last iteration. This uses (lastSubjectId != subjectId)
                // to look for those changes.
                var subjectGlobalId = new Guid(reader["SubjectGlobalId"]);
                int subjectId;
                // Lines of subjects that are unknown on the target do not change lastSubjectId, so
                // they do not break up the grouping of the subject around them.
                if (!SubjectGlobalIdToSubjectId.TryGetValue(subjectGlobalId, out subjectId))
                {
                    continue; // subject doesn't exist; we already logged an error for this.
                }
                currentLineReferenceId = SubjectIdToReferenceId[subjectId];

                if (lastSubjectId != subjectId)
                {
                    // Settles the previous subject before switching. Example: the target has 3
                    // rows and the file has 2 lines for the subject, both found. totalMatches is
                    // 2, not 3, so a count mismatch is reported against the previous subject's
                    // reference id.
                    if (lastSubjectId != null && foundAllMatches && subjectMedicationData_NotNullAndCountNot0 && totalMatches != subjectMedicationData.Count)
                    {
                        AddCountMismatchError(SubjectMedication, Subject, SubjectIdToReferenceId[lastSubjectId.Value]);
                    }

                    // moving on to new subject
                    subjectMedicationData = getSubjectMedications(subjectId);
                    // If the target has no medication rows for this subject, all its lines are
                    // skipped below. Extra source lines for such a subject therefore raise no
                    // error.
                    subjectMedicationData_NotNullAndCountNot0 = subjectMedicationData.Count > 0;
                    lastSubjectId = subjectId; 
                    totalMatches = 1;
                    foundAllMatches = true;

                    if (subjectMedicationData_NotNullAndCountNot0)
                    {
                        SubjectsWithMedications.Add(subjectGlobalId);
                    }
                }
                else
                {
                    totalMatches++;
                }

                // Lines of subjects without target rows stop here, after the line counter has been
                // updated.
                if (!subjectMedicationData_NotNullAndCountNot0)
                {
                    continue;
                }
                var currentMedicationGlobalId = new Guid(reader["MedicationGlobalId"]);
                int medicationId;
                // An unmatched medication id is not skipped here. It makes the row search below
                // find nothing, so the line is reported as not found.
                var medicationMatched = MedicationGlobalIdToMedicationId.TryGetValue(currentMedicationGlobalId, out medicationId);
                var beginDate = DateUtils.ParseNeutralDateTime(reader["BeginDate"]);
                var endDateString = reader["EndDate"];
                DateTime? endDate;
                // An empty EndDate becomes null, which the row search treats as an open-ended
                // medication.
                if (!string.IsNullOrEmpty(endDateString))
                {
                    endDate = DateUtils.ParseNeutralDateTime(endDateString);
                }
                else
                {
                    endDate = null;
                }
                // A row matches on medication, begin date and end date. A row with a null end date
                // matches only a line with an empty EndDate; otherwise the two dates must be
                // equal. The first matching row is taken, so two identical lines can both match
                // the same row.
                var subjectMedicationMatch = subjectMedicationData.FirstOrDefault(s =>
                    medicationMatched &&
                    s.MedicationId == medicationId &&
                    s.BeginDate == beginDate &&
                    (s.IsEndDateNull() ? endDate == null : 
                        (!s.IsEndDateNull() & s.EndDate == endDate))
                    );
                if (subjectMedicationMatch == null)
                {
                    // The begin date is shown in the current culture's short date format.
                    AddNotFoundError(SubjectMedication, beginDate.ToShortDateString(), "ReferenceId", currentLineReferenceId);
                    foundAllMatches = false;
                    continue;
                }
                CompareSubjectMedication(reader, subjectMedicationMatch, currentLineReferenceId);
            }
            // The loop settles a subject only when the next one starts, so the last subject is
            // settled here. currentLineReferenceId still holds that subject's reference id.
            if (foundAllMatches && lastSubjectId.HasValue && subjectMedicationData_NotNullAndCountNot0 && totalMatches != subjectMedicationData.Count)
            {
                AddCountMismatchError(SubjectMedication, Subject, currentLineReferenceId);
            }
        }

        /// <summary>
        /// Checks one subject's values. Each source line for the subject whose variable was matched
        /// is compared with the target row for that variable. Afterwards it looks for target rows
        /// the file leaves out. idsInImport collects the target variable ids seen, so that second
        /// pass can tell which target rows the file did not cover.
        /// </summary>
        internal void ValidateSubjectVariableValues(Guid subjectGlobalId, VariableDataEntryDataSet.VariableValueDataTable queriedVariableValues, 
            ICollection<ParsedImportLine> sourceVariableValueLines, HashSet<int> subjectVariablesInProjectOnTarget, Func<int, int, bool> doesAuditRecordExist)
        {
            var idsInImport = new List<int>();
            foreach (var valueLine in sourceVariableValueLines)
            {
                if (subjectGlobalId != new Guid(valueLine["SubjectGlobalId"]))
                {
                    continue;
                }
                var currentVariableGlobalId = new Guid(valueLine["CurrentVariableGlobalId"]);
                int variableId;
                // A variable that was not matched during variable validation is skipped, and it is
                // not added to idsInImport.
                if (!CurrentVariableGlobalIdToVariableId.TryGetValue(currentVariableGlobalId, out variableId))
                {
                    continue; // Error is already logged in variable validation
                }
                idsInImport.Add(variableId);
                // SingleOrDefault throws if the target holds more than one row for the same
                // variable.
                var variableValueRow = queriedVariableValues.SingleOrDefault(v => v.VariableId == variableId);
                // A missing target value counts as an error only when the supplied audit check
                // returns true for this subject and variable. Otherwise it adds nothing.
                if (variableValueRow == null)
                {
                    var subjectId = SubjectGlobalIdToSubjectId[subjectGlobalId];
                    if (doesAuditRecordExist(subjectId, variableId))
                    {
                        var referenceId = SubjectIdToReferenceId[subjectId];
                        AddDataValidationError(SubjectVariableValue, referenceId, "ReferenceId");
                    }
                    continue;
                }
                // The pair is recorded before the comparison, so it is kept even when the compared
                // values differ.
                SubjectVariableValueMatches.Add(new SubjectVariableValueMatch(subjectGlobalId, currentVariableGlobalId));
                CompareSubjectVariableValues(variableValueRow, valueLine);
            }

            // Check for value that exist on the destination system but are missing in the import
            if (queriedVariableValues.Where(v => !idsInImport.Contains(v.VariableId) && subjectVariablesInProjectOnTarget.Contains(v.VariableId)).Any())
            {
                var subjectId = SubjectGlobalIdToSubjectId[subjectGlobalId];
                var referenceId = SubjectIdToReferenceId[subjectId];
                AddCountMismatchError(SubjectVariableValue, Subject, referenceId);
            }
        }

        /// <summary>
        /// For each ReferenceId, an unknown subject counts as new and, unless auto-correct is on,
        /// its Username is checked for a clash with an existing user. A known subject is loaded
        /// with its user part, compared, and registered in the subject lookups and in Map. Its
        /// user's global id is mapped too when the file has one and the target subject has a user.
        /// </summary>
        internal void ValidateSubjects(CsvReader reader, Func<int, string, int?> getSubjectId, Func<int, int, bool, IList<UserRoleAssignment>, Subject> getSubject, Func<string, bool, bool, bool, User> getUser)
        {
            while (reader.NextLine())
            {
                var referenceId = reader["ReferenceId"];
                var subjectId = getSubjectId(_customerId, referenceId);
                if (!subjectId.HasValue)
                {
                    _results.NewSubjectCount++;
                    if (!_autoCorrectCodes)
                    {
                        var username = reader["Username"];
                        if (!string.IsNullOrEmpty(username))
                        {
                            // Uses the same flags as ValidateUsers, so any user that lookup
                            // returns blocks the name.
                            var user = getUser(username, false, true, true);
                            if (user != null)
                            {
                                AddCodeTakenError("SubjectUser", username);
                            }
                        }
                    }
                    continue;
                }
                _results.MatchedSubjectCount++;
                // Passes -1 as the first argument and null as the role list. The true flag asks
                // for the user part that CompareSubject and the user mapping below read.
                var subject = getSubject(-1, subjectId.Value, true, null);
                CompareSubject(reader, subject);
                var subjectGlobalId = new Guid(reader["GlobalId"]);
                // Add throws if a GlobalId or a subject id repeats. For example, two rows with the
                // same ReferenceId resolve to the same subject id.
                SubjectGlobalIdToSubjectId.Add(subjectGlobalId, subjectId.Value);
                SubjectIdToReferenceId.Add(subjectId.Value, referenceId);
                Map.Add(subjectGlobalId, new Guid(subject.GlobalId));
                var userGlobalId = reader["UserGlobalId"];
                if (!string.IsNullOrEmpty(userGlobalId) && subject.User != null)
                {
                    Map.Add(new Guid(userGlobalId), new Guid(subject.User.GlobalId));
                }
            }
        }

        /// <summary>
        /// Resolves each Username through the mapping first. A mapped name that finds no user is an
        /// error, and an unmapped one counts as new. A found user is checked for customer
        /// ownership, compared unless comparison is off, and then counted and mapped.
        /// </summary>
        internal void ValidateUsers(CsvReader reader, Func<string, bool, bool, bool, User> getUser)
        {
            while (reader.NextLine())
            {
                var username = reader["Username"];
                bool wasMapped;
                string effectiveUsername;
                if (_usernameMapping.ContainsKey(username))
                {
                    effectiveUsername = _usernameMapping[username];
                    wasMapped = true;
                }
                else
                {
                    effectiveUsername = username;
                    wasMapped = false;
                }
                // The lookup uses the mapped name, but errors for ownership clashes below name the
                // source username.
                var user = getUser(effectiveUsername, false, true, true);
                if (user == null)
                {
                    if (wasMapped)
                    {
                        AddMappedUserNotFoundError(effectiveUsername);
                    }
                    else
                    {
                        _results.NewUserCount++;
                    }
                    continue;
                }
                // A user with UserId 1 goes straight to counting and mapping and skips both the
                // customer check and the comparison.
                if (user.UserId != 1)
                {
                    // This covers a user owned by another customer when cross-customer matching is
                    // off. With auto-correct the row is dropped silently, neither counted nor
                    // mapped. Without it, a code-taken error names the source username.
                    if (user.PrimaryCustomerId != _customerId &&
                        !_matchUsernameAcrossCustomers)
                    {
                        if (_autoCorrectCodes)
                        {
                            continue;
                        }
                        AddCodeTakenError(UniversalDataValidator.Users, username);
                        continue;
                    }
                    // Mapped users, users on the skip list (checked by source name), and every
                    // user when _skipUsersThatExist is set are matched without comparing fields.
                    if (!_skipUsersThatExist && !wasMapped && !_usersToSkipOnImport.Contains(username))
                    {
                        CompareUser(reader, user);
                    }
                }
                _results.MatchedUserCount++;
                // Every counted user is mapped, including those whose fields were not compared.
                Map.Add(new Guid(reader["GlobalId"]), user.GlobalId);
            }
        }

        /// <summary>
        /// Maps the group's own global id and its current global id. It then takes the first
        /// VariableGroupExpression line for the group; a group with none is compared without the
        /// expression checks.
        /// </summary>
        internal void ValidateVariableGroup(VariableGroup variableGroup, ParsedImportLine variableGroupLine, ICollection<ParsedImportLine> dependencyLines)
        {
            var globalIdFromTarget = new Guid(variableGroupLine["GlobalId"]);
            var currentGlobalIdFromTarget = new Guid(variableGroupLine["CurrentVariableGroupGlobalId"]);
            Map.Add(globalIdFromTarget, new Guid(variableGroup.GlobalId));
            Map.Add(currentGlobalIdFromTarget, new Guid(variableGroup.CurrentVariableGroupGlobalId));
            ParsedImportLine dependencyLine = null;
            foreach (var line in dependencyLines)
            {
                // Matches on the group's own GlobalId, not the current one.
                if (globalIdFromTarget != new Guid(line["VariableGroupGlobalId"]))
                {
                    continue;
                }
                dependencyLine = line;
                break;
            }
            CompareVariableGroup(variableGroup, variableGroupLine, dependencyLine);
        }

        /// <summary>
        /// Filters the variable lines to this group. Each line is matched by DataExportName against
        /// the target variables' Code with an exact, case-sensitive comparison, and lines with no
        /// match are skipped without an error. A matched variable is registered in four lookups and
        /// in Map, and NumericCalculation variables also look up their expression line. The whole
        /// filtered list is returned, matched or not, for the missing value and picklist checks.
        /// </summary>
        internal List<ParsedImportLine> ValidateVariables(Guid variableGroupGlobalId, string variableGroupName,
            VariableGroupCategory category, IList<Variable> variables, ICollection<ParsedImportLine> variableData, ICollection<ParsedImportLine> variableExpressionData)
        {
            var selectedVariableData = new List<ParsedImportLine>();
            foreach (var variableLine in variableData)
            {
                if (variableGroupGlobalId != new Guid(variableLine["VariableGroupGlobalId"]))
                {
                    continue;
                }
                selectedVariableData.Add(variableLine);
            }
            foreach (var variableLine in selectedVariableData)
            {
                var code = variableLine["DataExportName"];
                var variable = variables.FirstOrDefault(v => v.Code == code);
                if (variable == null)
                {
                    continue;
                }
                
                var globaldIdFromTarget = new Guid(variableLine["GlobalId"]);
                var currentGlobalIdFromTarget = new Guid(variableLine["CurrentVariableGlobalId"]);
                ParsedImportLine expressionLine = null;
                // Only calculated variables look for an expression line. For other types
                // expressionLine stays null, so CompareVariable skips the expression fields.
                if (variable.VariableType == VariableType.NumericCalculation)
                {
                    foreach (var line in variableExpressionData)
                    {
                        if (globaldIdFromTarget != new Guid(line["VariableGlobalId"]))
                        {
                            continue;
                        }
                        expressionLine = line;
                        break;
                    }
                }
                // Each Add throws on a repeated key. So two source lines matching the same target
                // variable, or a repeated source id, end validation with an exception.
                CurrentVariableGlobalIdToVariableId.Add(currentGlobalIdFromTarget, variable.VariableId);
                VariableIdToType.Add(variable.VariableId, variable.VariableType);
                // SourceVariableId must be an integer; int.Parse throws otherwise.
                VariableIdMapping.Add(int.Parse(variableLine["SourceVariableId"]), variable.VariableId);
                Map.Add(globaldIdFromTarget, new Guid(variable.GlobalId));
                Map.Add(currentGlobalIdFromTarget, new Guid(variable.CurrentVariableGlobalId));
                CompareVariable(variable, variableLine, expressionLine);
            }
            return selectedVariableData;
        }

        /// <summary>
        /// These helpers wrap one error definition each, so every check can add to Errors in one
        /// call. The argument order follows each definition.
        /// </summary>
        private void AddCodeTakenError(string entityName, string codeValue)
        {
            Errors.Add(ErrorDefinition.ProjectImport.CodeTaken.ToError(entityName, codeValue));
        }

        private void AddCountMismatchError(string entityName, string parentEntityName, string parentCodeValue)
        {
            Errors.Add(ErrorDefinition.ProjectImport.EntityCountDifferent.ToError(entityName, parentEntityName, parentCodeValue));
        }

        private void AddDataValidationError(string entityName, string codeValue, string fieldName)
        {
            Errors.Add(ErrorDefinition.ProjectImport.UniversalDataDifferent.ToError(entityName, codeValue, fieldName));
        }

        private void AddMappedUserNotFoundError(string toUsername)
        {
            Errors.Add(ErrorDefinition.ProjectImport.MappedUsernameNotFound.ToError(toUsername));
        }

        private void AddMultipleMedicationClassNamesError(string systemName, string className)
        {
            Errors.Add(ErrorDefinition.ProjectImport.MultipleMedicationClassesWithTheSameName.ToError(systemName, className));
        }

        private void AddNotFoundError(string entityName, string codeValue, string parentEntityName, string parentCodeValue)
        {
            Errors.Add(ErrorDefinition.ProjectImport.EntityNotFound.ToError(entityName, codeValue, parentEntityName, parentCodeValue));
        }

        /// <summary>
        /// Used for name and email differences. Other user fields go through AddDataValidationError
        /// with the Users entity name.
        /// </summary>
        private void AddUserDataValidationError(string username, string fieldName)
        {
            Errors.Add(ErrorDefinition.ProjectImport.UserAttributesDifferent.ToError(username, fieldName));
        }

        /// <summary>
        /// The target's DataExportName is reported under the field name Code. Every error names the
        /// medication by its target trade name.
        /// </summary>
        private void CompareMedication(CsvReader reader, Medication medication)
        {
            if (!StringEquals(medication.DataExportName, reader["DataExportName"]))
            {
                AddDataValidationError(Medication, medication.TradeName, "Code");
            }
            if (!StringEquals(medication.Description, reader["Description"]))
            {
                AddDataValidationError(Medication, medication.TradeName, "Description");
            }
            if (!StringEquals(medication.GenericName, reader["GenericName"]))
            {
                AddDataValidationError(Medication, medication.TradeName, "GenericName");
            }
            if (!StringEquals(medication.UnitOfMeasure, reader["UnitOfMeasure"]))
            {
                AddDataValidationError(Medication, medication.TradeName, "UnitOfMeasure");
            }
        }

        private void CompareMedicationClass(CsvReader reader, MedicationClass medicationClass)
        {
            if (!StringEquals(medicationClass.Description, reader["Description"]))
            {
                AddDataValidationError(MedicationClass, medicationClass.MedicationClassName, "Description");
            }
        }

        /// <summary>
        /// EndValue is compared exactly, with no tolerance, against the nullable value parsed from
        /// MissingValueEnd.
        /// </summary>
        private void CompareMissingValue(string variableCode, IMissingValue missingValue, ParsedImportLine missingValueLine)
        {
            if (!StringEquals(missingValue.DisplayName, missingValueLine["DisplayName"]))
            {
                AddDataValidationError(UniversalDataValidator.MissingValue, variableCode, "DisplayName");
            }
            var endValue = missingValue.EndValue;
            var tempEndValue = missingValueLine["MissingValueEnd"].ToDoubleNullable();
            if (endValue != tempEndValue)
            {
                AddDataValidationError(UniversalDataValidator.MissingValue, variableCode, "MissingValueEnd");
            }
        }

        /// <summary>
        /// DisplayOrder must be an integer in the file; int.Parse throws otherwise.
        /// </summary>
        private void ComparePickList(string variableCode, IPickListElement pickList, ParsedImportLine pickListLine)
        {
            if (!StringEquals(pickList.DisplayName, pickListLine["DisplayName"]))
            {
                AddDataValidationError(UniversalDataValidator.PickList, variableCode, "DisplayName");
            }
            if (pickList.DisplayOrder != int.Parse(pickListLine["DisplayOrder"]))
            {
                AddDataValidationError(UniversalDataValidator.PickList, variableCode, "DisplayOrder");
            }
        }

        /// <summary>
        /// Each field that differs adds its own error keyed by the target site code.
        /// </summary>
        private void CompareSite(CsvReader reader, Site site)
        {
            if (!StringEquals(site.Address, reader["Address"]))
            {
                AddDataValidationError(UniversalDataValidator.Site, site.SiteCode, "Address");
            }
            if (!StringEquals(site.Description, reader["Description"]))
            {
                AddDataValidationError(UniversalDataValidator.Site, site.SiteCode, "Description");
            }
            if (!StringEquals(site.SiteName, reader["SiteName"]))
            {
                AddDataValidationError(UniversalDataValidator.Site, site.SiteCode, "SiteName");
            }
        }

        /// <summary>
        /// Name fields are always compared. When the target subject has a user, its name, email and
        /// flags are compared as well and the method returns. When it has none, a non-empty
        /// Username in the file counts as a difference.
        /// </summary>
        private void CompareSubject(CsvReader reader, Subject subject)
        {
            if (!StringEquals(subject.FirstName, reader["FirstName"]))
            {
                AddDataValidationError(UniversalDataValidator.Subject, subject.ReferenceId, "FirstName");
            }
            if (!StringEquals(subject.LastName, reader["LastName"]))
            {
                AddDataValidationError(UniversalDataValidator.Subject, subject.ReferenceId, "LastName");
            }
            if (!StringEquals(subject.MiddleInitial, reader["MiddleInitial"]))
            {
                AddDataValidationError(UniversalDataValidator.Subject, subject.ReferenceId, "MiddleInitial");
            }
            if (subject.User != null)
            {
                if (!StringEquals(subject.User.UserName, reader["Username"]))
                {
                    AddDataValidationError(UniversalDataValidator.Subject, subject.ReferenceId, "Username");
                }
                if (!StringEquals(subject.User.EmailAddress, reader["EmailAddress"]))
                {
                    AddDataValidationError(UniversalDataValidator.Subject, subject.ReferenceId, "EmailAddress");
                }
                // UserIsActive and UserIsVerified are read leniently by ParseBoolean, so "1" and
                // "TRUE" both count as true.
                if (subject.User.IsActive != ParseBoolean(reader["UserIsActive"]))
                {
                    AddDataValidationError(UniversalDataValidator.Subject, subject.ReferenceId, "IsActive");
                }
                if (subject.User.IsVerified != ParseBoolean(reader["UserIsVerified"]))
                {
                    AddDataValidationError(UniversalDataValidator.Subject, subject.ReferenceId, "IsVerified");
                }
                return;
            }
            if (!string.IsNullOrEmpty(reader["Username"]))
            {
                AddDataValidationError(UniversalDataValidator.Subject, subject.ReferenceId, "Username");
            }
        }

        /// <summary>
        /// Dose and TimesPerDay are parsed with the current culture and match within 0.0001.
        /// Example: 2.5 on the target and 2.50005 in the file are equal, while 2.5 and 2.6 are not.
        /// </summary>
        private void CompareSubjectMedication(CsvReader reader, SubjectMedicationDataSet.SubjectMedicationRow subjectMedication, string referenceId)
        {
            
            if (Math.Abs(subjectMedication.Dose - double.Parse(reader["Dose"])) > 0.0001)
            {
                AddDataValidationError(SubjectMedication, referenceId, "Dose");
            }
            if (Math.Abs(subjectMedication.TimesPerDay - double.Parse(reader["TimesPerDay"])) > 0.0001)
            {
                AddDataValidationError(SubjectMedication, referenceId, "TimesPerDay");
            }
            // A null route on the target equals only an incoming value that converts to null.
            int? administrationRouteId = subjectMedication.IsAdministrationRouteIdNull()
                ? (int?) null
                : subjectMedication.AdministrationRouteId;
            var incomingAdministrationRouteId = reader["AdministrationRouteId"].ToIntNullable();
            if (administrationRouteId != incomingAdministrationRouteId)
            {
                AddDataValidationError(SubjectMedication, referenceId, "AdministrationRouteId");
            }
            var indication = subjectMedication.IsIndicationNull()
                ? ""
                : subjectMedication.Indication;
            if (!StringEquals(indication, reader["Indication"]))
            {
                AddDataValidationError(SubjectMedication, referenceId, "Indication");
            }
            // Null text on either side becomes empty, and StringEquals also treats empty as null,
            // so a missing note matches an empty Note.
            var note = subjectMedication.IsNoteNull()
                ? ""
                : subjectMedication.Note;
            var incomingNote = reader["Note"];
            if (!StringEquals(note, incomingNote ?? ""))
            {
                AddDataValidationError(SubjectMedication, referenceId, "Note");
            }
        }

        /// <summary>
        /// Skips variables whose type is unknown and calculated variables. Memo variables compare
        /// the Memo column with the row's memo; other types use VariableValue. Two empty values
        /// agree, and exactly one empty value is a difference. Otherwise both strings are converted
        /// for the variable type and the results are compared. Because the results are dynamic, the
        /// != operator is chosen at run time from their actual types.
        /// </summary>
        private void CompareSubjectVariableValues(VariableDataEntryDataSet.VariableValueRow variableValueRow, ParsedImportLine valueLine)
        {
            VariableType variableType;
            if (!VariableIdToType.TryGetValue(variableValueRow.VariableId, out variableType))
            {
                return; // error is recorded somewhere else; we can't compare.
            }
            if (variableType == VariableType.NumericCalculation)
            {
                return;
            }
            var variableValue = GetVariableValueFromTableRow(variableType, variableValueRow);
            var variableValueIncoming = variableType == VariableType.Memo 
                ? valueLine["Memo"] 
                : valueLine["VariableValue"];
            var variableValueIsNullOrEmpty = string.IsNullOrEmpty(variableValue);
            var variableValueIncomingIsNullOrEmpty = string.IsNullOrEmpty(variableValueIncoming);
            if (variableValueIsNullOrEmpty && variableValueIncomingIsNullOrEmpty)
            {
                return;
            }
            if (variableValueIsNullOrEmpty != variableValueIncomingIsNullOrEmpty)
            {
                // The difference is reported against the subject's reference id with the field
                // name ReferenceId, not against the variable.
                var referenceId = SubjectIdToReferenceId[variableValueRow.SubjectId];
                AddDataValidationError(UniversalDataValidator.SubjectVariableValue, referenceId, "ReferenceId");
                return;
            }
            dynamic dataType = variableType.ConvertToDataType(variableValue);
            dynamic dataTypeIncoming = variableType.ConvertToDataType(variableValueIncoming);
            if (dataTypeIncoming != dataType)
            {
                var referenceId = SubjectIdToReferenceId[variableValueRow.SubjectId];
                AddDataValidationError(UniversalDataValidator.SubjectVariableValue, referenceId, "ReferenceId");
            }
        }

        /// <summary>
        /// Unlike ParseBoolean, bool.Parse accepts only true or false text, in any case, and throws
        /// on "1" or an empty cell, so IsActive and IsDeleted must be written that way. UserTypeId
        /// and the two flags use the general data error; names and email use the user error.
        /// </summary>
        private void CompareUser(CsvReader reader, User user)
        {
            if (user.UserTypeId != int.Parse(reader["UserTypeId"]))
            {
                AddDataValidationError(Users, user.Username, "UserTypeId");
            }
            if (!StringEquals(user.FirstName, reader["FirstName"]))
            {
                AddUserDataValidationError(user.Username, "FirstName");
            }
            if (!StringEquals(user.MiddleInitial, reader["MiddleInitial"]))
            {
                AddUserDataValidationError(user.Username, "MiddleInitial");
            }
            if (!StringEquals(user.LastName, reader["LastName"]))
            {
                AddUserDataValidationError(user.Username, "LastName");
            }
            if (!StringEquals(user.EmailAddress, reader["EmailAddress"]))
            {
                AddUserDataValidationError(user.Username, "EmailAddress");
            }
            if (user.IsActive != bool.Parse(reader["IsActive"]))
            {
                AddDataValidationError(Users, user.Username, "IsActive");
            }
            if (user.IsDeleted != bool.Parse(reader["IsDeleted"]))
            {
                AddDataValidationError(Users, user.Username, "IsDeleted");
            }
        }

        /// <summary>
        /// Fields that apply only to some types are checked only when the target variable's type
        /// allows them: DecimalPoints, DefaultValue, FieldSize, MinValue and MaxValue,
        /// NumberOfTextLines, and IncludeMissingValuesForExpression for calculations. The type
        /// comes from the target, so a changed type shows up as a VariableTypeId difference while
        /// the type-specific checks follow the target type.
        /// </summary>
        private void CompareVariable(Variable variable, ParsedImportLine variableLine, ParsedImportLine expressionLine)
        {
            var variableType = variable.VariableType;
            if (!StringEquals(variable.AnswerControlSuffix, variableLine["AnswerControlSuffix"]))
            {
                AddDataValidationError(Variable, variable.Code, "AnswerControlSuffix");
            }
            if (variable.AnswerWidth != variableLine["AnswerWidth"].ToIntNullable())
            {
                AddDataValidationError(Variable, variable.Code, "AnswerWidth");
            }
            if (!StringEquals(variable.CssClass, variableLine["CssClass"]))
            {
                AddDataValidationError(Variable, variable.Code, "CssClass");
            }
            if (!StringEquals(variable.DataEntryPrompt, variableLine["DataEntryPrompt"]))
            {
                AddDataValidationError(Variable, variable.Code, "DataEntryPrompt");
            }
            if (variableType.HasNumericValue())
            {
                // DecimalPoints is turned into an int? so it can be compared with the parsed
                // incoming value.
                var decimalPoints = variable.DecimalPoints == null ? (int?)null : (int)variable.DecimalPoints.Value;
                var decimalPointsIncoming = variableLine["DecimalPoints"].ToIntNullable();
                if (decimalPoints != decimalPointsIncoming)
                {
                    AddDataValidationError(Variable, variable.Code, "DecimalPoints");
                }
            }
            if (variableType.CanHaveDefaultValue() && !StringEquals(variable.DefaultValue, variableLine["DefaultValue"]))
            {
                AddDataValidationError(Variable, variable.Code, "DefaultValue");
            }
            if (!StringEquals(variable.Description, variableLine["Description"]))
            {
                AddDataValidationError(Variable, variable.Code, "Description");
            }
            // DisplayOrder, LayoutTemplateTypeId, RequiredTypeId and VariableTypeId are read with
            // int.Parse and throw on an empty or non-numeric cell.
            if (variable.DisplayOrder != int.Parse(variableLine["DisplayOrder"]))
            {
                AddDataValidationError(Variable, variable.Code, "DisplayOrder");
            }
            if (variable.DisplayRequiredFieldIndicator != ParseBoolean(variableLine["DisplayRequiredFieldIndicator"]))
            {
                AddDataValidationError(Variable, variable.Code, "DisplayRequiredFieldIndicator");
            }
            if (variableType.CanHaveFieldSizeValue() && variable.FieldSize != variableLine["FieldSize"].ToIntNullable())
            {
                AddDataValidationError(Variable, variable.Code, "FieldSize");
            }
            if (variableType == VariableType.NumericCalculation && variable.IncludeMissingValuesForExpression != ParseBoolean(variableLine["IncludeMissingValuesForExpression"]))
            {
                AddDataValidationError(Variable, variable.Code, "IncludeMissingValuesForExpression");
            }
            if (variable.IndentLevel != variableLine["IndentLevel"].ToIntNullable())
            {
                AddDataValidationError(Variable, variable.Code, "IndentLevel");
            }
            if (variable.IsActive != ParseBoolean(variableLine["IsActive"]))
            {
                AddDataValidationError(Variable, variable.Code, "IsActive");
            }
            if (variable.IsExportable != ParseBoolean(variableLine["IsExportable"]))
            {
                AddDataValidationError(Variable, variable.Code, "IsExportable");
            }
            if (!StringEquals(variable.LayoutTemplate, variableLine["LayoutTemplate"]))
            {
                AddDataValidationError(Variable, variable.Code, "LayoutTemplate");
            }
            if (variable.LayoutTemplateTypeId != int.Parse(variableLine["LayoutTemplateTypeId"]))
            {
                AddDataValidationError(Variable, variable.Code, "LayoutTemplateTypeId");
            }
            if (variable.LeftColumnWidth != variableLine["LeftColumnWidth"].ToIntNullable())
            {
                AddDataValidationError(Variable, variable.Code, "LeftColumnWidth");
            }
            if (variableType.CanHaveMinAndMaxValue() && !StringEquals(variable.MaxValue, variableLine["MaxValue"]))
            {
                AddDataValidationError(Variable, variable.Code, "MaxValue");
            }
            if (variableType.CanHaveMinAndMaxValue() && !StringEquals(variable.MinValue, variableLine["MinValue"]))
            {
                AddDataValidationError(Variable, variable.Code, "MinValue");
            }
            if (variable.NotNumbered != ParseBoolean(variableLine["NotNumbered"]))
            {
                AddDataValidationError(Variable, variable.Code, "NotNumbered");
            }
            if (variableType.CanHaveNumberOfTextLines() && variable.NumberOfTextLines != variableLine["NumberOfTextLines"].ToIntNullable())
            {
                AddDataValidationError(Variable, variable.Code, "NumberOfTextLines");
            }
            if (variable.PromptWidth != variableLine["PromptWidth"].ToIntNullable())
            {
                AddDataValidationError(Variable, variable.Code, "PromptWidth");
            }
            if (variable.RequiredTypeId != int.Parse(variableLine["RequiredTypeId"]))
            {
                AddDataValidationError(Variable, variable.Code, "RequiredTypeId");
            }
            if (variable.RightColumnWidth != variableLine["RightColumnWidth"].ToIntNullable())
            {
                AddDataValidationError(Variable, variable.Code, "RightColumnWidth");
            }
            if (variable.SubjectSearchParameter != ParseBoolean(variableLine["SubjectSearchParameter"]))
            {
                AddDataValidationError(Variable, variable.Code, "SubjectSearchParameter");
            }
            if (!StringEquals(variable.VariableName, variableLine["VariableName"]))
            {
                AddDataValidationError(Variable, variable.Code, "VariableName");
            }
            if (variable.VariableTypeId != int.Parse(variableLine["VariableTypeId"]))
            {
                AddDataValidationError(Variable, variable.Code, "VariableTypeId");
            }

            // Expression fields come from another table. expressionLine is set only for calculated
            // variables that have a matching VariableExpression line.
            if (expressionLine != null)
            {
                if (!StringEquals(variable.Expression, expressionLine["Expression"]))
                {
                    AddDataValidationError(Variable, variable.Code, "Expression");
                }
                if (!StringEquals(variable.UserDefinedFunctions, expressionLine["UserDefinedFunctions"]))
                {
                    AddDataValidationError(Variable, variable.Code, "UserDefinedFunctions");
                }
            }
        }

        /// <summary>
        /// Compares each layout and behaviour field of the group with its source line. Fields read
        /// with int.Parse throw on a non-number; the nullable widths go through ToIntNullable.
        /// </summary>
        private void CompareVariableGroup(VariableGroup variableGroup, ParsedImportLine variableGroupLine, ParsedImportLine dependencyLine)
        {
            if (variableGroup.AllowDoubleDataEntry != ParseBoolean(variableGroupLine["AllowDoubleDataEntry"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "AllowDoubleDataEntry");
            }
            if (variableGroup.AllowSubjectsToEnterData != ParseBoolean(variableGroupLine["AllowSubjectsToEnterData"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "AllowSubjectsToEnterData");
            }
            if (variableGroup.CategoryId != int.Parse(variableGroupLine["CategoryId"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "CategoryId");
            }
            if (!StringEquals(variableGroup.CssClass, variableGroupLine["CssClass"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "CssClass");
            }
            if (variableGroup.DefaultAnswerWidth != int.Parse(variableGroupLine["DefaultAnswerWidth"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DefaultAnswerWidth");
            }
            if (variableGroup.DefaultLeftColumnWidth != variableGroupLine["DefaultLeftColumnWidth"].ToIntNullable())
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DefaultLeftColumnWidth");
            }
            if (variableGroup.DefaultPromptWidth != int.Parse(variableGroupLine["DefaultPromptWidth"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DefaultPromptWidth");
            }
            if (variableGroup.DefaultRightColumnWidth != variableGroupLine["DefaultRightColumnWidth"].ToIntNullable())
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DefaultRightColumnWidth");
            }
            if (!StringEquals(variableGroup.Description, variableGroupLine["Description"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "Description");
            }
            if (variableGroup.DisplayRequiredFieldIndicators != ParseBoolean(variableGroupLine["DisplayRequiredFieldIndicators"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DisplayRequiredFieldIndicators");
            }
            if (variableGroup.DisplayVariableNumbers != ParseBoolean(variableGroupLine["DisplayVariableNumbers"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DisplayVariableNumbers");
            }
            if (variableGroup.HasPageBreakBefore != ParseBoolean(variableGroupLine["HasPageBreakBefore"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "HasPageBreakBefore");
            }
            if (variableGroup.IsActive != ParseBoolean(variableGroupLine["IsActive"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "IsActive");
            }
            if (variableGroup.IsNameDisplayed != ParseBoolean(variableGroupLine["IsNameDisplayed"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "IsNameDisplayed");
            }
            if (!StringEquals(variableGroup.Layout, variableGroupLine["Layout"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "Layout");
            }
            if (variableGroup.LayoutTemplateTypeId != int.Parse(variableGroupLine["LayoutTemplateTypeId"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "LayoutTemplateTypeId");
            }
            if (!StringEquals(variableGroup.VariableGroupName, variableGroupLine["VariableGroupName"]))
            {
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "VariableGroupName");
            }
            // Expression data is in another table, so compare them here.
            if (dependencyLine != null)
            {
                if (!StringEquals(variableGroup.Expression, dependencyLine["Expression"]))
                {
                    AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "Expression");
                }
                if (!StringEquals(variableGroup.UserDefinedFunctions, dependencyLine["UserDefinedFunctions"]))
                {
                    AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "UserDefinedFunctions");
                }
            }
        }

        /// <summary>
        /// Reads SubjectVariableInProject.csv and keeps the target variable id of each row whose
        /// current variable global id was matched during variable validation. Rows for unmatched
        /// variables are dropped, so this must run after ValidateVariableGroups.
        /// </summary>
        private HashSet<int> GetSubjectVariableIdsInProjectAlreadyOnTarget(ZipFile zipFile)
        {
            var projectVariableIdsAlreadyOnTarget = new HashSet<int>();
            using (var stream = ZipUtils.ExtractFile(zipFile, SubjectVariableInProject + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    var currentVariableGlobalId = new Guid(reader["CurrentVariableGlobalId"]);
                    int variableId;
                    if (!CurrentVariableGlobalIdToVariableId.TryGetValue(currentVariableGlobalId, out variableId))
                    {
                        continue;
                    }
                    projectVariableIdsAlreadyOnTarget.Add(variableId);
                }
            }
            return projectVariableIdsAlreadyOnTarget;
        }

        /// <summary>
        /// Reads one table and keeps the rows whose globalIdFieldName value is in globalIdsToMatch,
        /// each wrapped with the header so it can be read by column name. Example: the Variable
        /// table filtered on VariableGroupGlobalId with the mapped group ids keeps only the
        /// variables of those groups. Every row's column must hold a valid Guid, because each value
        /// is parsed before the test.
        /// </summary>
        private static ICollection<ParsedImportLine> GetSubsetOfImportData(ZipFile zipFile, string tableName, HashSet<Guid> globalIdsToMatch, string globalIdFieldName)
        {
            IList<ParsedImportLine> result = new List<ParsedImportLine>();
            using (var stream = ZipUtils.ExtractFile(zipFile, tableName + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    var globalId = new Guid(reader[globalIdFieldName]);
                    if (!globalIdsToMatch.Contains(globalId))
                    {
                        continue;
                    }
                    result.Add(new ParsedImportLine(reader.Header, reader.CurrentLine));
                }
            }
            return result;
        }

        /// <summary>
        /// Counts rows by category while filtering. Project and interval groups are counted on
        /// every row, matched or not. Subject-category groups count as matched when their GlobalId
        /// is in the set and as new otherwise. Only rows in the set are returned, whatever their
        /// category.
        /// </summary>
        private ICollection<ParsedImportLine> GetSubsetOfVariableGroupImportDataAndUpdateStatistics(ZipFile zipFile, HashSet<Guid> globalIdsToMatch)
        {
            IList<ParsedImportLine> result = new List<ParsedImportLine>();
            using (var stream = ZipUtils.ExtractFile(zipFile, VariableGroup + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    // CategoryId is parsed on every row, so a non-numeric cell throws even for
                    // groups that are not selected.
                    var categoryId = (VariableGroupCategory) int.Parse(reader["CategoryId"]);
                    if (categoryId == VariableGroupCategory.ProjectSubject)
                    {
                        _results.ProjectVariableGroupCount++;
                    }
                    else if (categoryId == VariableGroupCategory.Interval)
                    {
                        _results.EncounterVariableGroupCount++;
                    }
                    var globalId = new Guid(reader["GlobalId"]);
                    if (!globalIdsToMatch.Contains(globalId))
                    {
                        if (categoryId == VariableGroupCategory.Subject)
                        {
                            _results.NewUniversalSubjectVariableGroupCount++;
                        }
                        continue;
                    }
                    if (categoryId == VariableGroupCategory.Subject)
                    {
                        _results.MatchedUniversalSubjectVariableGroupCount++;
                    }
                    result.Add(new ParsedImportLine(reader.Header, reader.CurrentLine));
                }
            }
            return result;
        }

        /// <summary>
        /// Collects the GlobalId of each selected variable line. The missing value, picklist and
        /// expression tables are then filtered on VariableGlobalId against this set.
        /// </summary>
        private static HashSet<Guid> GetVariableGlobalIdHash(ICollection<ParsedImportLine> variableImportData)
        {
            var variableGlobalIds = new HashSet<Guid>();
            foreach (var variableLine in variableImportData)
            {
                var currentGlobalIdFromSource = new Guid(variableLine["GlobalId"]);
                variableGlobalIds.Add(currentGlobalIdFromSource);
            }
            return variableGlobalIds;
        }

        /// <summary>
        /// Looks up the line's GlobalId in the mapping through the key built by CreateKey. The
        /// indexer throws KeyNotFoundException if that key is absent.
        /// </summary>
        private Identity GetVariableGroupIdentity(ParsedImportLine variableGroupLine)
        {
            var lineGlobalId = new Guid(variableGroupLine["GlobalId"]);
            return _variableGroupMapping[VariableGroupGlobalIds.CreateKey(lineGlobalId)].VariableGroupIdentity.Value;
        }

        /// <summary>
        /// Returns null when the chosen column is null, and the caller treats null and empty the
        /// same.
        /// </summary>
        private static string GetVariableValueFromTableRow(VariableType type, VariableDataEntryDataSet.VariableValueRow row)
        {
            if (type == VariableType.Memo)
            {
                return row.IsMemoNull() ? null : row.Memo;
            }
            return row.IsVariableValueNull() ? null : row.VariableValue;
        }

        /// <summary>
        /// Example: "1", "true" and "TRUE" give true; "0", "yes", "" and null give false.
        /// </summary>
        private static bool ParseBoolean(string value)
        {
            return value == "1" || string.Equals("true", value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Treats empty and null as the same and ignores case. Example: "" and null are equal, and
        /// "abc" and "ABC" are equal, but " abc" and "abc" are not.
        /// </summary>
        private static bool StringEquals(string string1, string string2)
        {
            if (string1 == "")
            {
                string1 = null;
            }
            if (string2 == "")
            {
                string2 = null;
            }
            return string.Equals(string1, string2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Scans the whole Variable.csv, not only the mapped groups, for the first row flagged
        /// IsDeathDate, and stops there. If the customer already has a death date variable under a
        /// different code, an error naming the existing code is added.
        /// </summary>
        private void ValidateDeathDate(ZipFile zipFile)
        {
            using (var stream = ZipUtils.ExtractFile(zipFile, Variable + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    var isDeathDate = reader["IsDeathDate"];
                    // The flag is converted as a SQL bit value and then cast to bool.
                    if (!(bool)RawImportExportUtils.ConvertToDotNetDataType(System.Data.SqlDbType.Bit, isDeathDate, "IsDeathDate"))
                    {
                        continue;
                    }
                    var dataExportName = reader["DataExportName"];
                    // Called inside the loop, but the loop ends at the first flagged row, so this
                    // runs at most once.
                    var deathDateCode = ServiceLocator<IVariableServices>.Instance.GetSpecialVariableCode(_customerId, null, SpecialVariableType.DeathDate);
                    if(deathDateCode != null && dataExportName != deathDateCode)
                    {
                        Errors.Add(ErrorDefinition.ProjectImport.DeathDateAlreadyExists.ToError(deathDateCode));
                    }
                    break;
                }
            }
        }

        private void ValidateMedications(ZipFile zipFile)
        {
            var medications = ServiceLocator<IMedicationServices>.Instance.GetAllForCustomer(_customerId, null);
            using (var stream = ZipUtils.ExtractFile(zipFile, Medication + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateMedications(reader, medications);
            }
        }

        private void ValidatePortals(ZipFile zipFile)
        {
            var portalServices = ServiceLocator<IPortalServices>.Instance;
            using (var stream = ZipUtils.ExtractFile(zipFile, Portal + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidatePortals(reader, portalServices.GetByCode);
            }
        }

        private void ValidateSites(ZipFile zipFile)
        {
            var siteServices = ServiceLocator<ISiteServices>.Instance;
            using (var stream = ZipUtils.ExtractFile(zipFile, Site + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateSites(reader, siteServices.GetByCode);
            }
        }

        private void ValidateSubjectMedications(ZipFile zipFile)
        {
            var subjectMedicationServices = ServiceLocator<ISubjectMedicationServices>.Instance;
            using (var stream = ZipUtils.ExtractFile(zipFile, SubjectMedication + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateSubjectMedication(reader, subjectMedicationServices.GetSubjectMedications);
            }
        }

        /// <summary>
        /// Needs the subject lookups from ValidateSubjects and the variable lookups from
        /// ValidateVariableGroups. The source value lines are read once for all matched subjects;
        /// target values are then queried once per subject.
        /// </summary>
        private void ValidateSubjectValues(ZipFile zipFile)
        {
            if (SubjectGlobalIdToSubjectId.Count == 0)
            {
                return;
            }
            Func<int, int, bool> doesAuditRecordExistFunction = SubjectDataEntryManager.DoesUniversalSubjectVariableAuditRecordExist;
            var subjectGlobalIdsSet = SubjectGlobalIdToSubjectId.Keys
                .ToHashSet(v => v);
            var sourceVariableValueLines = GetSubsetOfImportData(zipFile, SubjectVariableValue, subjectGlobalIdsSet, "SubjectGlobalId");
            // Read once and shared by every subject, since which variables belong to the project
            // does not depend on the subject.
            var subjectVariableIdsInProjectAlreadyOnDestination = GetSubjectVariableIdsInProjectAlreadyOnTarget(zipFile);
            foreach (var subjectIdPair in SubjectGlobalIdToSubjectId)
            {
                var subjectGlobalId = subjectIdPair.Key;
                var subjectId = subjectIdPair.Value;
                var variableValueRowsFromDatabase = SubjectDataEntryManager.SelectSubjectVariableValues(subjectId);
                ValidateSubjectVariableValues(subjectGlobalId, variableValueRowsFromDatabase, sourceVariableValueLines, subjectVariableIdsInProjectAlreadyOnDestination, doesAuditRecordExistFunction);
            }
        }

        private void ValidateSubjects(ZipFile zipFile)
        {
            var subjectServices = ServiceLocator<ISubjectServices>.Instance;
            var userServices = ServiceLocator<IUserServices>.Instance;

            using (var stream = ZipUtils.ExtractFile(zipFile, Subject + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                // Adapts the service calls to the delegate shapes. The extra true and null passed
                // to GetSubject, and the null passed to GetSubjectIdFromReferenceId, are fixed
                // here so the delegates carry only what ValidateSubjects varies.
                ValidateSubjects(reader, (customerId, referenceId) => subjectServices.GetSubjectIdFromReferenceId(customerId, referenceId, null), (updatingUserId, subjectId, includeUserInfo, roles) => subjectServices.GetSubject(updatingUserId, subjectId, includeUserInfo, true, roles, null), (username, includeRoles, includeInternal, includeDeleted) => userServices.Get(username, includeRoles, includeInternal, includeDeleted));
            }
        }

        private void ValidateUsers(ZipFile zipFile)
        {
            var userServices = ServiceLocator<IUserServices>.Instance;
            using (var stream = ZipUtils.ExtractFile(zipFile, Users + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateUsers(reader, (username, includeRoles, includeInternal, includeDeleted) => userServices.Get(username, includeRoles, includeInternal, includeDeleted));
            }
        }

        /// <summary>
        /// Runs the death date check, then reads the group, variable, missing value, picklist and
        /// both expression tables, each filtered to the mapped groups or their variables. Each
        /// selected group is loaded from the target with its child data, compared, and its
        /// variables matched. Each variable line found again by export name then has its missing
        /// values checked if its type allows them and is not categorical, or its picklist checked
        /// if it is categorical.
        /// </summary>
        private void ValidateVariableGroups(ZipFile zipFile)
        {
            ValidateDeathDate(zipFile);

            var variableGroupGlobalIdsFromSource = _variableGroupMapping.Keys
                .Select(v => v.VariableGroupGlobalId)
                .ToHashSet(v => v);
            var variableGroupImportData = GetSubsetOfVariableGroupImportDataAndUpdateStatistics(zipFile, variableGroupGlobalIdsFromSource);
            // Variable lines are filtered by their group's global id, and the tables below are
            // filtered by the ids of these variable lines.
            var variableImportData = GetSubsetOfImportData(zipFile, "Variable", variableGroupGlobalIdsFromSource, "VariableGroupGlobalId");
            var variableGlobalIdsFromSourceCollectedFromImportLines = GetVariableGlobalIdHash(variableImportData);
            var missingValueImportData = GetSubsetOfImportData(zipFile, MissingValue, variableGlobalIdsFromSourceCollectedFromImportLines, "VariableGlobalId");
            var pickListImportData = GetSubsetOfImportData(zipFile, PickList, variableGlobalIdsFromSourceCollectedFromImportLines, "VariableGlobalId");
            var variableExpressionImportData = GetSubsetOfImportData(zipFile, VariableExpression, variableGlobalIdsFromSourceCollectedFromImportLines, "VariableGlobalId");
            var variableGroupExpressionImportData = GetSubsetOfImportData(zipFile, VariableGroupExpression, variableGroupGlobalIdsFromSource, "VariableGroupGlobalId");
            foreach (var variableGroupLine in variableGroupImportData)
            {
                var variableGroupIdentity = GetVariableGroupIdentity(variableGroupLine);
                // -1 is passed as the first argument of the load.
                var variableGroup = VariableGroupManager.SelectWithChildData(-1, variableGroupIdentity);
                ValidateVariableGroup(variableGroup, variableGroupLine, variableGroupExpressionImportData);

                var variableGroupGlobalIdFromSource = new Guid(variableGroupLine["GlobalId"]);
                var variableGroupName = variableGroupLine["VariableGroupName"];
                var variables = variableGroup.Variables.Cast<Variable>().ToList();
                var relevanatVariableData = ValidateVariables(variableGroupGlobalIdFromSource, variableGroupName, variableGroup.Category, variables, variableImportData, variableExpressionImportData);
                
                // Find MissingValue and PickList
                foreach (var variableLine in relevanatVariableData)
                {
                    var code = variableLine["DataExportName"];
                    // A line whose export name finds no variable in the group is skipped without
                    // an error.
                    var variable = variableGroup.GetVariableByDataExportName(code);
                    if (variable == null)
                    {
                        continue;
                    }
                    var globalIdFromSource = new Guid(variableLine["GlobalId"]);
                    var variableType = variable.VariableType;
                    if (variableType.CanHaveMissingValues() && !variableType.IsCategorical())
                    {
                        var missingValues = variable.MissingValues.Cast<VariableMissingValue>().ToList();
                        ValidateMissingValues(globalIdFromSource, code, missingValues, missingValueImportData);
                    }
                    if (variableType.IsCategorical())
                    {
                        var pickLists = variable.PickListElements.Cast<VariablePickListElement>().ToList();
                        ValidatePicklists(globalIdFromSource, code, pickLists, pickListImportData);
                    }
                }
            }
        }

        /// <summary>
        /// Equality on both ids lets SubjectVariableValueMatches hold each pair of subject and
        /// variable only once.
        /// </summary>
        internal sealed class SubjectVariableValueMatch : IEquatable<SubjectVariableValueMatch>
        {
            public Guid SubjectGlobalId { get; }
            public Guid CurrentVariableGlobalId { get; }
            public SubjectVariableValueMatch(Guid subjectGlobalId, Guid currentVariableGlobalId)
            {
                SubjectGlobalId = subjectGlobalId;
                CurrentVariableGlobalId = currentVariableGlobalId;
            }

            public bool Equals(SubjectVariableValueMatch other)
            {
                if (other == null) return false;
                return this.SubjectGlobalId.Equals(other.SubjectGlobalId)
                        && this.CurrentVariableGlobalId.Equals(other.CurrentVariableGlobalId);
            }
            public override bool Equals(object obj)
            {
                return Equals((SubjectVariableValueMatch)obj);
            }
            public override int GetHashCode()
            {
                // Multiplying one hash by 37 before adding the other keeps swapped pairs from
                // hashing alike in most cases.
                return (this.SubjectGlobalId.GetHashCode()*37) + this.CurrentVariableGlobalId.GetHashCode();
            }
        }

        /// <summary>
        /// Holds one CSV row with the header map, so filtered rows can be kept in lists and read by
        /// column name later.
        /// </summary>
        internal sealed class ParsedImportLine
        {
            private readonly IList<string> _dataLine;
            private readonly IDictionary<string, int> _header;
            /// <summary>
            /// An unknown column name throws with the column named. A row shorter than the header
            /// throws with the column and index, wrapping the original exception.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    int index;
                    string result;
                    if (_header.TryGetValue(columnName, out index))
                    {
                        try
                        {
                            result = _dataLine[index];
                        }
                        catch (Exception e)
                        {
                            throw new Exception($"Cannot read value for column ({columnName}) at index ({index})", e);
                        }
                    }
                    else
                    {
                        throw new Exception("The file being processed does not have column: " + columnName);
                    }
                    return result;
                }
            }
            public ParsedImportLine(IDictionary<string, int> header, IList<string> dataLine)
            {
                _header = header;
                _dataLine = dataLine;
            }
        }
    }
}
