/*
 * Checks an export archive of CSV tables against the data already stored for one customer, before
 * that archive is imported. Validate reads the tables one at a time, in a fixed order. For each
 * source row it finds the matching target entity by a natural key such as trade name, code,
 * reference id, username or data export name. It then counts new and matched rows in the shared
 * results object and compares every field, adding a CymeVikError for each difference. Matches are
 * recorded in lookup dictionaries, the main one mapping source global ids to target global ids.
 * Later steps read dictionaries filled by earlier steps, so the call order matters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.Medications;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using ICSharpCode.SharpZipLib.Zip;
using VariableValueDataTable = CymeVik.Data.Xsd.VariableDataEntryDataSet.VariableValueDataTable;
using VariableValueRow = CymeVik.Data.Xsd.VariableDataEntryDataSet.VariableValueRow;

namespace CymeVik.Business.ImportExport.Raw
{
    /// <summary>
    /// Every step adds to shared dictionaries with Add, so an instance serves one validation run. A
    /// second Validate over the same archive re-adds the keys from the first run and throws
    /// ArgumentException as soon as any entity has matched.
    /// </summary>
    public class UniversalDataValidator
    {
        /// <summary>
        /// These names serve two purposes: they are the entity labels passed to the error builders
        /// and, with ".csv" appended, the names of the archive entries read by the zip overloads.
        /// For example, Portal opens "Portal.csv".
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
        /// <summary>
        /// Users is the file base name as well as the entity label for user errors, so renaming it
        /// changes which archive entry ValidateUsers reads.
        /// </summary>
        private const string Users = "Users";
        private const string VariableExpression = "VariableExpression";
        private const string VariableGroup = "VariableGroup";
        private const string VariableGroupExpression = "VariableGroupExpression";

        /// <summary>
        /// When true, code collisions for portals, new subject users and foreign-customer users are
        /// skipped without an error. Those checks return or continue before reporting.
        /// </summary>
        private readonly bool _autocorrectCodes;
        private readonly int _customerId;
        /// <summary>
        /// Maps source global ids to target global ids. Every matching step writes to it with Add,
        /// so a global id that appears twice across the source tables throws ArgumentException
        /// rather than being overwritten.
        /// </summary>
        private readonly IDictionary<Guid, Guid> _map = new Dictionary<Guid, Guid>();
        private readonly bool _skipUsersThatExist;
        /// <summary>
        /// Supplied by the caller. Its keys decide which variable groups in the archive are
        /// validated, and its values give the target group identity that GetVariableGroupIdentity
        /// loads.
        /// </summary>
        private readonly IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> _variableGroupMapping;

        /// <summary>
        /// Maps a source CurrentVariableGlobalId to the target VariableId. ValidateVariables fills
        /// it, and subject value validation relies on it, so ValidateVariableGroups must run before
        /// ValidateSubjectValues.
        /// </summary>
        private readonly IDictionary<Guid, int> _currentVariableGlobalIdToVariableId = new Dictionary<Guid, int>();
        private readonly IList<CymeVik.Common.Core.Errors.CymeVikError> _errors = new List<CymeVik.Common.Core.Errors.CymeVikError>();
        private readonly IDictionary<Guid, int> _medicationGlobalIdToMedicationId = new Dictionary<Guid, int>();
        private readonly IDictionary<Guid, int> _subjectGlobalIdToSubjectId = new Dictionary<Guid, int>();
        /// <summary>
        /// Target subject id to reference id. It is used to name the subject in errors raised by
        /// the medication and value checks.
        /// </summary>
        private readonly IDictionary<int, string> _subjectIdToReferenceId = new Dictionary<int, string>();
        /// <summary>
        /// Source subject global ids whose matched target subject already has one or more
        /// medication rows. It is filled only inside ValidateSubjectMedication.
        /// </summary>
        private readonly HashSet<Guid> _subjectsWithMedications = new HashSet<Guid>();
        /// <summary>
        /// Pairs of subject and variable for which both sides have a value row. The nested type's
        /// equality makes a pair count once however many times it is added.
        /// </summary>
        private readonly HashSet<SubjectVariableValueMatch> _subjectVariableValueMatches = new HashSet<SubjectVariableValueMatch>();
        /// <summary>
        /// Both username collections compare case-insensitively, so "Ann" in the source file finds
        /// a mapping or skip entry registered as "ann".
        /// </summary>
        private readonly IDictionary<string, string> _usernameMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _usersToSkipOnImport = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly IDictionary<int, int> _variableIdMapping = new Dictionary<int, int>();
        private readonly IDictionary<int, VariableType> _variableIdToType = new Dictionary<int, VariableType>();
        private readonly ProjectImportResults _results;

        /// <summary>
        /// The properties below return the live collections rather than copies, so callers see
        /// everything added later and can change the validator's state through them.
        /// </summary>
        internal IList<CymeVik.Common.Core.Errors.CymeVikError> Errors
        {
            get { return _errors; }
        }

        public IDictionary<Guid, Guid> Map
        {
            get { return _map; }
        }

        public IDictionary<int, int> VariableIdMapping
        {
            get { return _variableIdMapping; }
        }

        internal IDictionary<Guid, int> SubjectGlobalIdToSubjectId
        {
            get { return _subjectGlobalIdToSubjectId; }
        }

        internal IDictionary<int, string> SubjectIdToReferenceId
        {
            get { return _subjectIdToReferenceId; }
        }

        internal IDictionary<int, VariableType> VariableIdToType
        {
            get { return _variableIdToType; }
        }

        internal IDictionary<Guid, int> CurrentVariableGlobalIdToVariableId
        {
            get { return _currentVariableGlobalIdToVariableId; }
        }

        internal IDictionary<Guid, int> MedicationGlobalIdToMedicationId
        {
            get { return _medicationGlobalIdToMedicationId; }
        }

        public HashSet<Guid> SubjectsWithMedications
        {
            get { return _subjectsWithMedications; }
        }

        internal HashSet<SubjectVariableValueMatch> SubjectVariableValueMatches
        {
            get { return _subjectVariableValueMatches; }
        }

        /// <summary>
        /// Callers may pass null for usernameMapping and usersToSkipOnImport, which leaves the sets
        /// empty. The results object is updated in place by every counting step.
        /// </summary>
        public UniversalDataValidator(int customerId, IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> variableGroupMapping, bool autocorrectCodes, IDictionary<string, string> usernameMapping, IEnumerable<string> usersToSkipOnImport, bool skipUsersThatExist, ProjectImportResults results)
        {
            _customerId = customerId;
            _variableGroupMapping = variableGroupMapping;
            _skipUsersThatExist = skipUsersThatExist;
            _autocorrectCodes = autocorrectCodes;
            if (usersToSkipOnImport != null)
            {
                foreach (string username in usersToSkipOnImport)
                    _usersToSkipOnImport.Add(username);
            }
            if (usernameMapping != null)
            {
                // The mapping is copied into a case-insensitive dictionary. An input holding two
                // keys that differ only by case, such as "Ann" and "ann", makes Add throw
                // ArgumentException.
                foreach (var kvp in usernameMapping)
                    _usernameMapping.Add(kvp);
            }
            _results = results;
        }

        /// <summary>
        /// Returns the same list instance that Errors exposes. Errors accumulate, and a failing
        /// comparison does not stop later steps.
        /// </summary>
        public IList<CymeVik.Common.Core.Errors.CymeVikError> Validate(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            // Medications come first because ValidateSubjectMedications returns at once when no
            // medication matched. The subject step must also precede subject values and subject
            // medications, which look subjects up by global id.
            ValidateMedications(zipFile);
            ValidateMedicationClasses(zipFile);
            ValidatePortals(zipFile);
            ValidateSites(zipFile);
            ValidateUsers(zipFile);
            // Variable groups must run before subject values, which need the variable id and type
            // maps filled here.
            ValidateVariableGroups(zipFile);
            ValidateSubjects(zipFile);
            ValidateSubjectValues(zipFile);
            ValidateSubjectMedications(zipFile);
            return _errors;
        }

        /// <summary>
        /// Source names are deduplicated case-insensitively. A repeated source name is reported
        /// once per repeat and is not matched again.
        /// </summary>
        internal void ValidateMedicationClasses(CsvReader reader, IList<MedicationClass> medicationClasses)
        {
            var classNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            while (reader.NextLine())
            {
                string name = reader["MedicationClassName"];
                // Example: source rows "Statins" then "STATINS" give one match attempt for the
                // first row and a "source" duplicate error for the second.
                if (classNames.Contains(name))
                {
                    AddMultipleMedicationClassNamesError("source", name);
                    continue;
                }
                classNames.Add(name);
                // Matching is by class name alone, ignoring case. Zero matches counts a new class,
                // two or more raise a "target" error, and only a single match is compared and
                // mapped.
                List<MedicationClass> matching = medicationClasses.Where(c => string.Equals(name, c.MedicationClassName, StringComparison.OrdinalIgnoreCase)).ToList();
                if (matching.Count == 0)
                    ++_results.NewMedicationClassCount;
                else if (matching.Count > 1)
                {
                    AddMultipleMedicationClassNamesError("target", name);
                }
                else
                {
                    ++_results.MatchedMedicationClassCount;
                    CompareMedicationClass(reader, matching[0]);
                    // Parsing GlobalId throws FormatException when the cell is not a GUID. Since
                    // _map.Add throws on a duplicate key, the same source GlobalId on two
                    // differently named rows also throws.
                    _map.Add(new Guid(reader["GlobalId"]), matching[0].GlobalId);
                }
            }
        }

        internal void ValidateMedicationClasses(ZipFile zipFile)
        {
            // Loads every target class for the customer once, and each source row then scans this
            // list.
            var existingMedicationClasses = ServiceLocator<IMedicationServices>.Instance.GetAllClassesForCustomer(_customerId);

            using (Stream stream = ZipUtils.ExtractFile(zipFile, "MedicationClass.csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateMedicationClasses(reader, existingMedicationClasses);
            }
        }

        /// <summary>
        /// Target trade names must be unique ignoring case, because ToDictionary throws
        /// ArgumentException on a repeated key.
        /// </summary>
        internal void ValidateMedications(CsvReader reader, IList<Medication> medications)
        {
            var medicationDict = medications.ToDictionary(m => m.TradeName, StringComparer.OrdinalIgnoreCase);
            while (reader.NextLine())
            {
                string tradeName = reader["TradeName"];
                Medication medication;
                // A trade name not found on the target only counts as new. No error is raised, and
                // nothing is added to the medication id map, which later makes lines for that
                // medication fail to match in ValidateSubjectMedication.
                if (!medicationDict.TryGetValue(tradeName, out medication))
                    ++_results.NewMedicationCount;
                else
                {
                    ++_results.MatchedMedicationCount;
                    CompareMedication(reader, medication);
                    // This dictionary is the only source of target medication ids for the subject
                    // medication check, so a medication only counts there after it matched here.
                    _medicationGlobalIdToMedicationId.Add(new Guid(reader["GlobalId"]), medication.MedicationId);
                    _map.Add(new Guid(reader["GlobalId"]), medication.GlobalId);
                }
            }
        }

        /// <summary>
        /// Called once per matched non-categorical variable that can have missing values.
        /// missingValueData holds the missing value lines of all validated variables, so this first
        /// narrows them to one variable.
        /// </summary>
        internal void ValidateMissingValues(Guid variableGlobalId, string variableCode, IList<VariableMissingValue> missingValues,  ICollection<ParsedImportLine> missingValueData)
        {	
            var variablesMissingValues = new List<ParsedImportLine>();		
            foreach (ParsedImportLine line in missingValueData)
            {
                if (variableGlobalId == new Guid(line["VariableGlobalId"]))
                    variablesMissingValues.Add(line);
            }
            // A count difference is reported but matching continues, so extra or absent rows can
            // yield both a count error and not-found errors.
            if (variablesMissingValues.Count != missingValues.Count)
                AddCountMismatchError(MissingValue, Variable, variableCode);

            foreach (ParsedImportLine line in variablesMissingValues)
            {
                // double.Parse uses the current culture and throws on an empty or non-numeric
                // cell.
                var beginValue = double.Parse(line["MissingValueBegin"]);
                // Ranges are matched on begin value within 0.0001. For example, a source begin of
                // 99.00005 matches a target begin of 99, but 99.001 does not and is reported as
                // not found.
                VariableMissingValue missingValue = missingValues.FirstOrDefault(v => Math.Abs(v.BeginValue - beginValue) < .0001);
                if (missingValue == null)
                    AddNotFoundError(MissingValue, beginValue.ToString(CultureInfo.InvariantCulture), Variable, variableCode);
                else
                {
                    Guid lineId = new Guid(line["GlobalId"]);
                    string subjectGlobalId = missingValue.GlobalId;
                    // Maps the source missing value row to the target missing value's GlobalId. A
                    // second source row matching the same target range still maps its own id,
                    // since the keys differ.
                    _map.Add(lineId, new Guid(subjectGlobalId));
                    CompareMissingValue(variableCode, missingValue, line);
                }
            }
        }

        /// <summary>
        /// Pick list elements follow the same pattern as missing values. Lines are narrowed to the
        /// variable, counts are compared, and each line is matched by numeric value within 0.0001.
        /// </summary>
        internal void ValidatePicklists(Guid variableGlobalId, string variableCode, IList<VariablePickListElement> pickLists, ICollection<ParsedImportLine> pickListData)
        {	
            var variablesPickLists = new List<ParsedImportLine>();		
            foreach (ParsedImportLine line in pickListData)
            {
                if (variableGlobalId == new Guid(line["VariableGlobalId"]))
                    variablesPickLists.Add(line);
            }
            if (variablesPickLists.Count != pickLists.Count)
                AddCountMismatchError(PickList, Variable, variableCode);

            foreach (ParsedImportLine line in variablesPickLists)
            {
                var pickListValue = double.Parse(line["VariablePickListElementValue"]);
                VariablePickListElement pickList = pickLists.FirstOrDefault(v => Math.Abs(v.PickListElementValue - pickListValue) < .0001);
                if (pickList == null)
                    AddNotFoundError(PickList, pickListValue.ToString(CultureInfo.InvariantCulture), Variable, variableCode);
                else
                {
                    Guid lineId = new Guid(line["GlobalId"]);
                    // Each matched element maps two source ids, its own GlobalId and its
                    // CurrentVariablePickListElementGlobalId, onto the corresponding target ids.
                    var currentId = new Guid(line["CurrentVariablePickListElementGlobalId"]);
                    var p = pickList;
                    string subjectGlobalId = p.GlobalId;
                    _map.Add(lineId, new Guid(subjectGlobalId));
                    _map.Add(currentId, new Guid(p.CurrentVariablePickListElementGlobalId));
                    ComparePickList(variableCode, pickList, line);
                }
            }
        }

        /// <summary>
        /// With autocorrection on, portal codes are not checked at all and the reader is never
        /// advanced.
        /// </summary>
        internal void ValidatePortals(CsvReader reader, Func<string, SqlContext, Portal> getPortalByCode)
        {
            if (_autocorrectCodes)
                return;

            while (reader.NextLine())
            {
                string code = reader["Code"];
                // Any source portal whose code already exists on the target is a collision.
                // Portals are never matched or mapped, and absent codes are not counted.
                if (getPortalByCode(code, null) == null)
                    continue;

                AddCodeTakenError(Portal, code);
            }
        }

        /// <summary>
        /// Sites are looked up by customer and code. Matched sites are compared and mapped, while
        /// unknown codes only add to the new-site count.
        /// </summary>
        internal void ValidateSites(CsvReader reader, Func<int, string, Site> getSiteByCode)
        {
            while (reader.NextLine())
            {
                string code = reader["SiteCode"];
                Site site = getSiteByCode(_customerId, code);

                if (site == null)
                    ++_results.NewSiteCount;
                else
                {
                    ++_results.MatchedSiteCount;
                    CompareSite(reader, site);
                    _map.Add(new Guid(reader["GlobalId"]), site.GlobalId);
                }
            }
        }

        /// <summary>
        /// Checks subject medication lines against each matched subject's target rows. It assumes
        /// lines for one subject are consecutive, because it counts the lines of the current
        /// subject and compares that count to the target row count when the subject changes. If a
        /// subject's lines are split into two runs, each run restarts the count.
        /// </summary>
        internal void ValidateSubjectMedication(CsvReader reader, Func<int, SubjectMedicationDataSet.SubjectMedicationDataTable> getSubjectMedications)
        {
            SubjectMedicationDataSet.SubjectMedicationDataTable subjectMedications = null;
            int? subjectId = null;
            int idx = 0;
            string lastReferenceId = "";
            bool dataValid = true;
            bool hasSubjectMedications = false;

            // With no medication matched by trade name, no line could match a target row, so the
            // whole check is skipped.
            if (_medicationGlobalIdToMedicationId.Count == 0)
                return;

            while (reader.NextLine())
            {
                Guid subjectGlobalIdFromReader = new Guid(reader["SubjectGlobalId"]);
                int id;
                // Lines of subjects that did not match on the target are ignored and do not touch
                // the per-subject counter.
                if (!_subjectGlobalIdToSubjectId.TryGetValue(subjectGlobalIdFromReader, out id))
                    continue;

                lastReferenceId = _subjectIdToReferenceId[id];

                // Example: the target has 3 rows for subject A, and the file has 2 lines for A
                // followed by a line for B. At B's line, idx is 2, which is not 3, so a count
                // error for A is raised before B's rows are loaded.
                if (!subjectId.HasValue || subjectId.Value != id)
                {
                    //we are starting a new loop for a different subject, confirm that we found them all for the last subject before clearing things out for the next subject
                    if (subjectId.HasValue && dataValid && hasSubjectMedications && idx != subjectMedications.Count)
                    {
                        AddCountMismatchError(SubjectMedication, Subject, _subjectIdToReferenceId[subjectId.Value]);
                    }

                    subjectMedications = getSubjectMedications(id);
                    hasSubjectMedications = subjectMedications.Count > 0;
                    subjectId = id;
                    // idx starts at 1 because the current line is the subject's first line.
                    idx = 1;
                    dataValid = true;
                    if (hasSubjectMedications)
                        _subjectsWithMedications.Add(subjectGlobalIdFromReader);
                }
                else
                    ++idx;
                // When the target subject has no medication rows, its lines are still counted but
                // are neither matched nor compared.
                if (!hasSubjectMedications)
                    continue;

                var medicationGlobalId = new Guid(reader["MedicationGlobalId"]);
                // A medication not matched by trade name has no id, so its line matches no row.
                int medicationId;
                bool medicationMatched = _medicationGlobalIdToMedicationId.TryGetValue(medicationGlobalId, out medicationId);
                DateTime beginDate = DateUtils.ParseNeutralDateTime(reader["BeginDate"]);
                string endDateString = reader["EndDate"];
                DateTime? endDate = string.IsNullOrEmpty(endDateString) ? (DateTime?)null : DateUtils.ParseNeutralDateTime(endDateString);
                // A target row matches on medication id, begin date and end date together, where
                // two missing end dates count as equal. If medicationMatched is false, the
                // predicate rejects every row.
                SubjectMedicationDataSet.SubjectMedicationRow row = subjectMedications.FirstOrDefault(s => medicationMatched && s.MedicationId == medicationId && s.BeginDate == beginDate && ((!s.IsEndDateNull() && endDate != null && s.EndDate == endDate.GetValueOrDefault()) || (s.IsEndDateNull() && endDate == null)));
                if (row == null)
                {
                    AddNotFoundError(SubjectMedication, beginDate.ToShortDateString(), "ReferenceId", lastReferenceId);
                    // Marks the subject so that the count check at its end is suppressed.
                    dataValid = false;
                }
                else
                    CompareSubjectMedication(reader, row, lastReferenceId);
            }

            //check the last subject for them having the right number of subject medications
            if (dataValid && subjectId != null && hasSubjectMedications && idx != subjectMedications.Count)
            {
                AddCountMismatchError(SubjectMedication, Subject, lastReferenceId);
            }
        }

        /// <summary>
        /// Compares one subject's values. queriedVariableValues are the target rows for this
        /// subject, sourceVariableValueLines hold the value lines of all matched subjects, and the
        /// audit delegate decides whether a target value with no row is an error.
        /// </summary>
        internal void ValidateSubjectVariableValues(
            Guid subjectGlobalId,
            VariableValueDataTable queriedVariableValues,
            ICollection<ParsedImportLine> sourceVariableValueLines,
            HashSet<int> subjectVariablesInProjectOnTarget,
            Func<int, int, bool> doesAuditRecordExist)
        {
            var idsInImport = new List<int>();

            foreach (ParsedImportLine line in sourceVariableValueLines)
            {
                if (subjectGlobalId != new Guid(line["SubjectGlobalId"]))
                    continue;

                var currentVariableGlobalId = new Guid(line["CurrentVariableGlobalId"]);
                int variableId;
                // Lines for variables that did not match in ValidateVariables are skipped, and
                // they do not count as present in the import.
                if (!_currentVariableGlobalIdToVariableId.TryGetValue(currentVariableGlobalId, out variableId))
                    continue;

                idsInImport.Add(variableId);
                // SingleOrDefault throws InvalidOperationException when the target holds more than
                // one value row for this variable.
                VariableValueRow valueRow = queriedVariableValues.SingleOrDefault(v => v.VariableId == variableId);
                if (valueRow == null)
                {
                    int subjectId = _subjectGlobalIdToSubjectId[subjectGlobalId];
                    // A source value whose target row is missing is reported only when the audit
                    // delegate returns true for the subject and variable. Otherwise the line
                    // passes silently.
                    if ((doesAuditRecordExist(subjectId, variableId)))
                    {
                        string referenceId = _subjectIdToReferenceId[subjectId];
                        AddDataValidationError(SubjectVariableValue, referenceId, "ReferenceId");
                    }
                }
                else
                {
                    _subjectVariableValueMatches.Add(new SubjectVariableValueMatch(subjectGlobalId, currentVariableGlobalId));
                    CompareSubjectVariableValues(valueRow, line);
                }
            }

            // Finds target values for variables that are in the target's SubjectVariableInProject
            // set but that no matched source line covered. However many there are, they produce a
            // single count error for the subject.
            var idsMissingFromImport = queriedVariableValues.Where(v => !idsInImport.Contains(v.VariableId) && subjectVariablesInProjectOnTarget.Contains(v.VariableId));

            if (idsMissingFromImport.Any())
            {
                int subjectId = _subjectGlobalIdToSubjectId[subjectGlobalId];
                string referenceid = _subjectIdToReferenceId[subjectId];
                AddCountMismatchError(SubjectVariableValue, Subject, referenceid);
            }
        }

        /// <summary>
        /// For each source subject, the lookup is by customer and reference id. New subjects are
        /// counted and have their username checked for collisions, while matched subjects are
        /// compared and recorded in the subject maps that later steps use.
        /// </summary>
        internal void ValidateSubjects(CsvReader reader, Func<int, string, int?> getSubjectId, Func<int, int, bool, ProjectRoles, Subject> getSubject, Func<string, User> getUser)
        {
            while (reader.NextLine())
            {
                string subjectReferenceId = reader["ReferenceId"];
                int? subjectId = getSubjectId(_customerId, subjectReferenceId);
                if (subjectId == null)
                {
                    ++_results.NewSubjectCount;

                    // With autocorrection on, an existing username for a new subject is not
                    // reported.
                    if (_autocorrectCodes)
                        continue;

                    var username = reader["Username"];
                    if (string.IsNullOrEmpty(username))
                        continue;

                    User user = getUser(username);
                    if (user != null)
                    {
                        // A new subject whose username already belongs to an existing user is a
                        // collision, whatever that user's customer.
                        AddCodeTakenError("SubjectUser", username);
                    }
                }
                else
                {
                    ++_results.MatchedSubjectCount;
                    // The subject is loaded with user info so that CompareSubject can check the
                    // linked user's fields. The -1 and null are passed through unchanged to the
                    // service call built in the zip overload.
                    Subject subject = getSubject(-1, subjectId.Value, true, null);
                    CompareSubject(reader, subject);
                    var subjectGlobalId = new Guid(reader["GlobalId"]);
                    // Both subject dictionaries use Add, so the same reference id, or the same
                    // source GlobalId, appearing twice throws ArgumentException.
                    _subjectGlobalIdToSubjectId.Add(subjectGlobalId, subjectId.Value);
                    _subjectIdToReferenceId.Add(subjectId.Value, subjectReferenceId);
                    _map.Add(subjectGlobalId, new Guid(subject.GlobalId));

                    var userIdString = reader["UserGlobalId"];
                    // The source user is mapped only when both the source row names a user and the
                    // target subject has one. A mismatch is caught by CompareSubject instead.
                    if (!string.IsNullOrEmpty(userIdString) && subject.User != null)
                    {
                        _map.Add(new Guid(userIdString), new Guid(subject.User.GlobalId));
                    }
                }
            }
        }

        /// <summary>
        /// For each source user, this resolves the target username through the mapping and decides
        /// among new, collision, or matched. Matched users are counted and mapped; collisions and
        /// missing mapped users are neither counted nor mapped.
        /// </summary>
        internal void ValidateUsers(CsvReader reader, Func<string, User> getUser)
        {
            while (reader.NextLine())
            {
                string sourceUsername = reader["Username"];

                bool isMethodGeneratedUsername;
                string targetUsername;
                // A mapped username must already exist on the target. An unmapped one is looked up
                // under its own name and may be new.
                if (_usernameMapping.ContainsKey(sourceUsername))
                {
                    targetUsername = _usernameMapping[sourceUsername];
                    isMethodGeneratedUsername = true;
                }
                else
                {
                    targetUsername = sourceUsername;
                    isMethodGeneratedUsername = false;
                }

                User user = getUser(targetUsername);
                if (user == null)
                {
                    if (isMethodGeneratedUsername)
                    {
                        // User may have been deleted between the validation and import.
                        AddMappedUserNotFoundError(targetUsername);
                        continue;
                    }

                    ++_results.NewUserCount;
                }
                else
                {
                    // Every branch below continues or falls through to the matched count. For user
                    // id 1, the customer check and the field comparison are both bypassed, but the
                    // user is still counted and mapped.
                    if (user.UserId != 1)
                    {
                        //5720 gotta skip all the invalid users, regardless of the _autocorrectFlag value
                        if ((user.CustomerId == null) || (user.CustomerId != _customerId))
                        {
                            if (!_autocorrectCodes)
                                AddCodeTakenError(Users, sourceUsername);
                            continue;
                        }

                        // Skip all this if skipping existing users
                        if (!_skipUsersThatExist && !isMethodGeneratedUsername && !_usersToSkipOnImport.Contains(sourceUsername))
                        {
                            CompareUser(reader, user);
                        }
                    }
                 
                    ++_results.MatchedUserCount;
                    _map.Add(new Guid(reader["GlobalId"]), user.GlobalId);
                }
            }
        }

        /// <summary>
        /// Maps both the group's GlobalId and its CurrentVariableGroupGlobalId to the target, then
        /// compares the group fields. The first dependency line with this group id supplies the
        /// expression fields, and when there is none those fields are not checked.
        /// </summary>
        internal void ValidateVariableGroup(VariableGroup variableGroup, ParsedImportLine variableGroupLine, ICollection<ParsedImportLine> dependencyLines)
        {
            var variableGroupId = new Guid(variableGroupLine["GlobalId"]);
            var currentId = new Guid(variableGroupLine["CurrentVariableGroupGlobalId"]);
            _map.Add(variableGroupId, new Guid(variableGroup.GlobalId));
            _map.Add(currentId, new Guid(variableGroup.CurrentVariableGroupGlobalId));

            ParsedImportLine dependencyLine = null;
            foreach (ParsedImportLine line in dependencyLines)
            {
                if (variableGroupId == new Guid(line["VariableGroupGlobalId"]))
                {
                    dependencyLine = line;
                    break;
                }
            }

            CompareVariableGroup(variableGroup, variableGroupLine, dependencyLine);
        }

        /// <summary>
        /// Narrows the variable lines to one group, matches each line to a target variable by
        /// exact, case-sensitive DataExportName, records the id maps and compares the fields. It
        /// returns every line for the group, matched or not, which is why the caller looks each
        /// variable up again.
        /// </summary>
        internal List<ParsedImportLine> ValidateVariables(Guid variableGroupGlobalId, string variableGroupName, VariableGroupCategory category, IList<Variable> variables, ICollection<ParsedImportLine> variableData, ICollection<ParsedImportLine> variableExpressionData)
        {			
            var variableGroupVariables = new List<ParsedImportLine>();		
            foreach (ParsedImportLine line in variableData)
            {				
                if (variableGroupGlobalId == new Guid(line["VariableGroupGlobalId"]))
                    variableGroupVariables.Add(line);
            }

            // Universal subject groups tolerate differing counts and unknown source variables, so
            // for them only the variables present on both sides are checked.
            if (category != VariableGroupCategory.UniversalSubject && variables.Count != variableGroupVariables.Count)		
                AddCountMismatchError(Variable, VariableGroup, variableGroupName);		
            
            foreach (ParsedImportLine line in variableGroupVariables)
            {				
                string dataExportName = line["DataExportName"];
                Variable variable = variables.FirstOrDefault(v => v.DataExportName == dataExportName);				
                if (variable == null)				
                {
                    if (category == VariableGroupCategory.UniversalSubject)
                        continue;                    
                    AddNotFoundError(Variable, dataExportName, VariableGroup, variableGroupName);
                    continue;
                }
                Guid lineId = new Guid(line["GlobalId"]);
                var currentId = new Guid(line["CurrentVariableGlobalId"]);

                ParsedImportLine expressionLine = null;
                // Only numeric calculation variables have their expression compared. For them, the
                // first expression line whose VariableGlobalId equals the line's GlobalId is used.
                if (variable.VariableType == VariableType.NumericCalculation)
                {
                    foreach (ParsedImportLine importLine in variableExpressionData)
                    {
                        if (lineId == new Guid(importLine["VariableGlobalId"]))
                        {
                            expressionLine = importLine;
                            break;
                        }
                    }
                }

                // All five dictionary writes use Add, so a variable already matched through
                // another group line, or a repeated SourceVariableId, throws ArgumentException.
                // int.Parse throws on an empty SourceVariableId.
                _currentVariableGlobalIdToVariableId.Add(currentId, variable.VariableId);
                _variableIdToType.Add(variable.VariableId, variable.VariableType);
                _variableIdMapping.Add(int.Parse(line["SourceVariableId"]), variable.VariableId);
                _map.Add(lineId, new Guid(variable.GlobalId));
                _map.Add(currentId, new Guid(variable.CurrentVariableGlobalId));

                CompareVariable(variable, line, expressionLine);
            }

            return variableGroupVariables;
        }

        /// <summary>
        /// Each helper below appends one error built from an ErrorDefinition entry and never
        /// interrupts validation.
        /// </summary>
        private void AddCodeTakenError(string entityName, string codeValue)
        {
            _errors.Add(ErrorDefinition.ProjectImport.CodeTaken.ToError(entityName, codeValue));
        }

        private void AddCountMismatchError(string entityName, string parentEntityName, string parentCodeValue)
        {
            _errors.Add(ErrorDefinition.ProjectImport.EntityCountDifferent.ToError(entityName, parentEntityName, parentCodeValue));
        }

        private void AddDataValidationError(string entityName, string codeValue, string fieldName)
        {
            _errors.Add(ErrorDefinition.ProjectImport.UniversalDataDifferent.ToError(entityName, codeValue, fieldName));
        }

        private void AddMappedUserNotFoundError(string toUsername)
        {
            _errors.Add(ErrorDefinition.ProjectImport.MappedUsernameNotFound.ToError(toUsername));
        }

        private void AddMultipleMedicationClassNamesError(string systemName, string className)
        {
            _errors.Add(ErrorDefinition.ProjectImport.MultipleMedicationClassesWithTheSameName.ToError(systemName, className));
        }

        private void AddNotFoundError(string entityName, string codeValue, string parentEntityName, string parentCodeValue)
        {
            _errors.Add(ErrorDefinition.ProjectImport.EntityNotFound.ToError(entityName, codeValue, parentEntityName, parentCodeValue));
        }

        private void AddUserDataValidationError(string username, string fieldName)
        {
            _errors.Add(ErrorDefinition.ProjectImport.UserAttributesDifferent.ToError(username, fieldName));
        }

        /// <summary>
        /// The source DataExportName is reported under the field name "Code". Every string
        /// comparison here ignores case and treats empty as null.
        /// </summary>
        private void CompareMedication(CsvReader reader, Medication medication)
        {
            if (!StringEquals(medication.DataExportName, reader["DataExportName"]))
                AddDataValidationError(Medication, medication.TradeName, "Code");
            if (!StringEquals(medication.Description, reader["Description"]))
                AddDataValidationError(Medication, medication.TradeName, "Description");
            if (!StringEquals(medication.GenericName, reader["GenericName"]))
                AddDataValidationError(Medication, medication.TradeName, "GenericName");
            if (!StringEquals(medication.UnitOfMeasure, reader["UnitOfMeasure"]))
                AddDataValidationError(Medication, medication.TradeName, "UnitOfMeasure");
        }

        private void CompareMedicationClass(CsvReader reader, MedicationClass medicationClass)
        {
            if (!StringEquals(medicationClass.Description, reader["Description"]))
                AddDataValidationError(MedicationClass, medicationClass.MedicationClassName, "Description");
        }

        private void CompareMissingValue(string variableCode, IMissingValue missingValue, ParsedImportLine missingValueLine)
        {
            if (!StringEquals(missingValue.DisplayName, missingValueLine["DisplayName"]))			
                AddDataValidationError(MissingValue, variableCode, "DisplayName");
            double endValue = missingValue.EndValue;
            double? parseEndValue = DataTypeConvert.ToDoubleNullable(missingValueLine["MissingValueEnd"]);
            // Both conditions are needed because GetValueOrDefault turns a missing value into 0.
            // With a target EndValue of 0 and an unparseable source cell, the first test alone
            // would pass, and the HasValue test reports it.
            if (endValue != parseEndValue.GetValueOrDefault() || !parseEndValue.HasValue)
                AddDataValidationError(MissingValue, variableCode, "MissingValueEnd");
        }

        private void ComparePickList(string variableCode, IPickListElement pickList, ParsedImportLine pickListLine)
        {
            if (!StringEquals(pickList.DisplayName, pickListLine["DisplayName"]))
                AddDataValidationError(PickList, variableCode, "DisplayName");			
            // int.Parse throws when DisplayOrder is empty or not an integer, which stops the whole
            // validation.
            if (pickList.DisplayOrder != int.Parse(pickListLine["DisplayOrder"]))
                AddDataValidationError(PickList, variableCode, "DisplayOrder");
        }

        private void CompareSite(CsvReader reader, Site site)
        {
            if (!StringEquals(site.Address, reader["Address"]))
                AddDataValidationError(Site, site.SiteCode, "Address");
            if (!StringEquals(site.Description, reader["Description"]))
                AddDataValidationError(Site, site.SiteCode, "Description");
            if (!StringEquals(site.SiteName, reader["SiteName"]))
                AddDataValidationError(Site, site.SiteCode, "SiteName");
        }

        private void CompareSubject(CsvReader reader, Subject subject)
        {
            // The source columns Name1 and Name2 are compared with FirstName and LastName
            // respectively.
            if (!StringEquals(subject.FirstName, reader["Name1"]))
                AddDataValidationError(Subject, subject.ReferenceId, "FirstName");
            if (!StringEquals(subject.LastName, reader["Name2"]))
                AddDataValidationError(Subject, subject.ReferenceId, "LastName");
            if (!StringEquals(subject.MiddleInitial, reader["MiddleInitial"]))
                AddDataValidationError(Subject, subject.ReferenceId, "MiddleInitial");
            
            // A target subject with a user has the user's name, email and flags compared. A target
            // subject without a user is only checked for the source naming a username.
            if (subject.User != null)
            {
                if (!StringEquals(subject.User.UserName, reader["Username"]))
                    AddDataValidationError(Subject, subject.ReferenceId, "Username");
                if (!StringEquals(subject.User.EmailAddress, reader["EmailAddress"]))
                    AddDataValidationError(Subject, subject.ReferenceId, "EmailAddress");
                // Flags are parsed with ParseBoolean, so a source cell of "1" or any casing of
                // "true" means true, and anything else means false.
                if (subject.User.IsActive != ParseBoolean(reader["UserIsActive"]))
                    AddDataValidationError(Subject, subject.ReferenceId, "IsActive");
                if (subject.User.IsVerified != ParseBoolean(reader["UserIsVerified"]))
                    AddDataValidationError(Subject, subject.ReferenceId, "IsVerified");
            }
            else
            {
                if (!string.IsNullOrEmpty(reader["Username"]))				
                    AddDataValidationError(Subject, subject.ReferenceId, "Username");
            }
        }

        private void CompareSubjectMedication(CsvReader reader, SubjectMedicationDataSet.SubjectMedicationRow subjectMedication, string referenceId)
        {
            // The dose is compared within 0.0001, and double.Parse throws on an empty cell.
            if (Math.Abs(subjectMedication.Dose - double.Parse(reader["Dose"])) > .0001)
                AddDataValidationError(SubjectMedication, referenceId, "Dose");
            if (subjectMedication.TimesPerDay != int.Parse(reader["TimesPerDay"]))
                AddDataValidationError(SubjectMedication, referenceId, "TimesPerDay");
            // A null administration route on the target must match an empty or null source cell,
            // through the nullable comparison.
            int? markedFinalId = subjectMedication.IsAdministrationRouteIdNull() ? (int?)null : subjectMedication.AdministrationRouteId;
            if (markedFinalId != DataTypeConvert.ToIntNullable(reader["AdministrationRouteId"]))
                AddDataValidationError(SubjectMedication, referenceId, "AdministrationRouteId");
            // Null target text is turned into "" before StringEquals, which treats "" and null
            // alike.
            string subjectMedicationString = subjectMedication.IsIndicationNull() ? "" : subjectMedication.Indication;
            if (!StringEquals(subjectMedicationString, reader["Indication"]))
                AddDataValidationError(SubjectMedication, referenceId, "Indication");
            subjectMedicationString = subjectMedication.IsNoteNull() ? "" : subjectMedication.Note;
            if (!StringEquals(subjectMedicationString, reader["Note"] ?? ""))
                AddDataValidationError(SubjectMedication, referenceId, "Note");
        }

        /// <summary>
        /// Only value rows whose variable was matched in ValidateVariables are checked, because
        /// unknown variable ids return early. Calculated values are never compared.
        /// </summary>
        private void CompareSubjectVariableValues(VariableValueRow variableValueRow, ParsedImportLine valueLine)
        {	
            VariableType variableType;
            if (!_variableIdToType.TryGetValue(variableValueRow.VariableId, out variableType))
                return;
            if (variableType == VariableType.NumericCalculation)
                return;
 
            string targetValueString = GetVariableValueFromTableRow(variableType, variableValueRow);
            // Memo variables keep their value in the Memo column on both sides. Every other type
            // uses VariableValue.
            string sourceValueString = variableType == VariableType.Memo ? valueLine["Memo"] : valueLine["VariableValue"];

            bool targetEmpty = string.IsNullOrEmpty(targetValueString);
            bool sourceEmpty = string.IsNullOrEmpty(sourceValueString);
            if (targetEmpty && sourceEmpty)
                return;
            // A value on one side only is a difference. Values present on both sides are compared
            // as typed values rather than as text.
            if (targetEmpty != sourceEmpty)
            {
                string referenceId = _subjectIdToReferenceId[variableValueRow.SubjectId];
                AddDataValidationError(SubjectVariableValue, referenceId, "ReferenceId");
                return;
            }

            // CreateTypedValue converts both strings by the variable's type, and CompareTo
            // returning anything but 0 is reported with the field name "ReferenceId".
            IComparable targetValueObject = variableType.CreateTypedValue(targetValueString);
            IComparable sourceValueObject = variableType.CreateTypedValue(sourceValueString);
            if (sourceValueObject.CompareTo(targetValueObject) != 0)
            {
                string referenceId = _subjectIdToReferenceId[variableValueRow.SubjectId];
                AddDataValidationError(SubjectVariableValue, referenceId, "ReferenceId");
            }
        }

        /// <summary>
        /// The type and flag differences go through the generic validation error, while name and
        /// email differences go through the user-specific error.
        /// </summary>
        private void CompareUser(CsvReader reader, User user)
        {
            if (user.UserTypeId != int.Parse(reader["UserTypeId"]))
                AddDataValidationError(Users, user.Username, "UserTypeId");
            if (!StringEquals(user.FirstName, reader["FirstName"]))
                AddUserDataValidationError(user.Username, "FirstName");
            if (!StringEquals(user.MiddleInitial, reader["MiddleInitial"]))
                AddUserDataValidationError(user.Username, "MiddleInitial");
            if (!StringEquals(user.LastName, reader["LastName"]))
                AddUserDataValidationError(user.Username, "LastName");
            if (!StringEquals(user.EmailAddress, reader["EmailAddress"]))
                AddUserDataValidationError(user.Username, "EmailAddress");
            // Unlike ParseBoolean, bool.Parse accepts only true or false text, ignoring case and
            // surrounding whitespace. A "1" or an empty cell throws FormatException.
            if (user.IsActive != bool.Parse(reader["IsActive"]))
                AddDataValidationError(Users, user.Username, "IsActive");
            if (user.IsDeleted != bool.Parse(reader["IsDeleted"]))
                AddDataValidationError(Users, user.Username, "IsDeleted");
        }

        /// <summary>
        /// Fields that a variable type cannot carry are skipped, depending on what the type's
        /// capability checks report. Numeric-only or range-only settings are therefore not compared
        /// for types without them.
        /// </summary>
        private void CompareVariable(Variable variable, ParsedImportLine variableLine, ParsedImportLine expressionLine)
        {			
            VariableType variableType = variable.VariableType;
            if (!StringEquals(variable.AnswerControlSuffix, variableLine["AnswerControlSuffix"]))
                AddDataValidationError(Variable, variable.DataExportName, "AnswerControlSuffix");			
            // AnswerWidth and similar optional widths are compared as nullable ints, so an empty
            // source cell matches only a target without a value.
            if (variable.AnswerWidth != DataTypeConvert.ToIntNullable(variableLine["AnswerWidth"]))
                AddDataValidationError(Variable, variable.DataExportName, "AnswerWidth");
            if (!StringEquals(variable.CssClass, variableLine["CssClass"]))
                AddDataValidationError(Variable, variable.DataExportName, "CssClass");			
            if (!StringEquals(variable.DataEntryPrompt, variableLine["DataEntryPrompt"]))
                AddDataValidationError(Variable, variable.DataExportName, "DataEntryPrompt");			
            if (variableType.HasNumericValue() && (variable.DecimalPoints != DataTypeConvert.ToIntNullable(variableLine["DecimalPoints"])))
                AddDataValidationError(Variable, variable.DataExportName, "DecimalPoints");			
            if (variableType.CanHaveDefaultValue() && !StringEquals(variable.DefaultValue, variableLine["DefaultValue"]))
                AddDataValidationError(Variable, variable.DataExportName, "DefaultValue");			
            if (!StringEquals(variable.Description, variableLine["Description"]))
                AddDataValidationError(Variable, variable.DataExportName, "Description");			
            if (variable.DisplayOrder != int.Parse(variableLine["DisplayOrder"]))
                AddDataValidationError(Variable, variable.DataExportName, "DisplayOrder");			
            if (variable.DisplayRequiredFieldIndicator != ParseBoolean(variableLine["DisplayRequiredFieldIndicator"]))
                AddDataValidationError(Variable, variable.DataExportName, "DisplayRequiredFieldIndicator");			
            if (variableType.CanHaveFieldSizeValue() && (variable.FieldSize != DataTypeConvert.ToIntNullable(variableLine["FieldSize"])))
                AddDataValidationError(Variable, variable.DataExportName, "FieldSize");			
            if (variableType == VariableType.NumericCalculation && variable.IncludeMissingValuesForExpression != ParseBoolean(variableLine["IncludeMissingValuesForExpression"]))
                AddDataValidationError(Variable, variable.DataExportName, "IncludeMissingValuesForExpression");			
            if (variable.IndentLevel != DataTypeConvert.ToIntNullable(variableLine["IndentLevel"]))
                AddDataValidationError(Variable, variable.DataExportName, "IndentLevel");			
            if (variable.IsActive != ParseBoolean(variableLine["IsActive"]))
                AddDataValidationError(Variable, variable.DataExportName, "IsActive");			
            if (variable.IsExportable != ParseBoolean(variableLine["IsExportable"]))
                AddDataValidationError(Variable, variable.DataExportName, "IsExportable");			
            if (!StringEquals(variable.LayoutTemplate, variableLine["LayoutTemplate"]))
                AddDataValidationError(Variable, variable.DataExportName, "LayoutTemplate");			
            if (variable.LayoutTemplateId != int.Parse(variableLine["LayoutTemplateId"]))
                AddDataValidationError(Variable, variable.DataExportName, "LayoutTemplateId");			
            if (variable.LeftColumnWidth != DataTypeConvert.ToIntNullable(variableLine["LeftColumnWidth"]))
                AddDataValidationError(Variable, variable.DataExportName, "LeftColumnWidth");			
            if (variableType.CanHaveMinAndMaxValue() && !StringEquals(variable.MaxValue, variableLine["MaxValue"]))
                AddDataValidationError(Variable, variable.DataExportName, "MaxValue");			
            if (variableType.CanHaveMinAndMaxValue() && !StringEquals(variable.MinValue, variableLine["MinValue"]))
                AddDataValidationError(Variable, variable.DataExportName, "MinValue");			
            if (variable.NotNumbered != ParseBoolean(variableLine["NotNumbered"]))
                AddDataValidationError(Variable, variable.DataExportName, "NotNumbered");			
            if (variableType.CanHaveNumberOfTextLines() && (variable.NumberOfTextLines != DataTypeConvert.ToIntNullable(variableLine["NumberOfTextLines"])))
                AddDataValidationError(Variable, variable.DataExportName, "NumberOfTextLines");			
            if (variable.PromptWidth != DataTypeConvert.ToIntNullable(variableLine["PromptWidth"]))
                AddDataValidationError(Variable, variable.DataExportName, "PromptWidth");			
            if (variable.RequiredTypeId != int.Parse(variableLine["RequiredTypeId"]))
                AddDataValidationError(Variable, variable.DataExportName, "RequiredTypeId");			
            if (variable.RightColumnWidth != DataTypeConvert.ToIntNullable(variableLine["RightColumnWidth"]))
                AddDataValidationError(Variable, variable.DataExportName, "RightColumnWidth");			
            if (variable.SubjectSearchParameter != ParseBoolean(variableLine["SubjectSearchParameter"]))
                AddDataValidationError(Variable, variable.DataExportName, "SubjectSearchParameter");			
            if (!StringEquals(variable.VariableName, variableLine["VariableName"]))
                AddDataValidationError(Variable, variable.DataExportName, "VariableName");			
            if (variable.VariableTypeId != int.Parse(variableLine["VariableTypeId"]))
                AddDataValidationError(Variable, variable.DataExportName, "VariableTypeId");			
            
            // The expression line is non-null only for numeric calculation variables that had a
            // matching expression row.
            if (expressionLine != null)
            {				
                if (!StringEquals(variable.Expression, expressionLine["Expression"]))					
                    AddDataValidationError(Variable, variable.DataExportName, "Expression");				
                if (!StringEquals(variable.UserDefinedFunctions, expressionLine["UserDefinedFunctions"]))					
                    AddDataValidationError(Variable, variable.DataExportName, "UserDefinedFunctions");
            }
        }
  
        /// <summary>
        /// Every group setting is compared. A single mismatching group can therefore produce many
        /// errors, each naming the target group's name.
        /// </summary>
        private void CompareVariableGroup(VariableGroup variableGroup, ParsedImportLine variableGroupLine, ParsedImportLine dependencyLine)
        {			
            if (variableGroup.AllowDoubleDataEntry != ParseBoolean(variableGroupLine["AllowDoubleDataEntry"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "AllowDoubleDataEntry");
            if (variableGroup.AllowSubjectsToEnterData != ParseBoolean(variableGroupLine["AllowSubjectsToEnterData"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "AllowSubjectsToEnterData");
            if (variableGroup.CategoryId != int.Parse(variableGroupLine["CategoryId"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "CategoryId");
            if (!StringEquals(variableGroup.CssClass, variableGroupLine["CssClass"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "CssClass");
            if (variableGroup.DefaultAnswerWidth != int.Parse(variableGroupLine["DefaultAnswerWidth"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DefaultAnswerWidth");
            if (variableGroup.DefaultLeftColumnWidth != DataTypeConvert.ToIntNullable(variableGroupLine["DefaultLeftColumnWidth"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DefaultLeftColumnWidth");
            if (variableGroup.DefaultPromptWidth != int.Parse(variableGroupLine["DefaultPromptWidth"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DefaultPromptWidth");
            if (variableGroup.DefaultRightColumnWidth != DataTypeConvert.ToIntNullable(variableGroupLine["DefaultRightColumnWidth"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DefaultRightColumnWidth");
            if (!StringEquals(variableGroup.Description, variableGroupLine["Description"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "Description");
            if (variableGroup.DisplayRequiredFieldIndicators != ParseBoolean(variableGroupLine["DisplayRequiredFieldIndicators"]))
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DisplayRequiredFieldIndicators");
            if (variableGroup.DisplayVariableNumbers != ParseBoolean(variableGroupLine["DisplayVariableNumbers"]))			
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "DisplayVariableNumbers");			
            if (variableGroup.HasPageBreakBefore != ParseBoolean(variableGroupLine["HasPageBreakBefore"]))			
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "HasPageBreakBefore");			
            if (variableGroup.IsActive != ParseBoolean(variableGroupLine["IsActive"]))			
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "IsActive");
            if (variableGroup.IsNameDisplayed != ParseBoolean(variableGroupLine["IsNameDisplayed"]))			
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "IsNameDisplayed");			
            if (!StringEquals(variableGroup.Layout, variableGroupLine["Layout"]))			
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "Layout");			
            if (variableGroup.LayoutTemplateId != int.Parse(variableGroupLine["LayoutTemplateId"]))			
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "LayoutTemplateId");			
            if (!StringEquals(variableGroup.VariableGroupName, variableGroupLine["VariableGroupName"]))			
                AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "VariableGroupName");

            // With no dependency line, expression differences go unreported even when the target
            // group has an expression.
            if (dependencyLine != null)
            {					
                if (!StringEquals(variableGroup.Expression, dependencyLine["Expression"]))					
                    AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "Expression");					
                if (!StringEquals(variableGroup.UserDefinedFunctions, dependencyLine["UserDefinedFunctions"]))					
                    AddDataValidationError(VariableGroup, variableGroup.VariableGroupName, "UserDefinedFunctions");
            }
        }

        /// <summary>
        /// Collects the target variable ids listed in the SubjectVariableInProject table, keeping
        /// only those whose source current global id matched a target variable.
        /// ValidateSubjectVariableValues uses the result to decide which unmatched target values
        /// count as missing.
        /// </summary>
        private HashSet<int> GetSubjectVariableIdsInProjectAlreadyOnTarget(ZipFile zipFile) {

            var ids = new HashSet<int>();
            using (Stream stream = ZipUtils.ExtractFile(zipFile, SubjectVariableInProject + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    var currentGuid = new Guid(reader["CurrentVariableGlobalId"]);
                    int variableId;
                    if (_currentVariableGlobalIdToVariableId.TryGetValue(currentGuid, out variableId))
                        ids.Add(variableId);
                }        
            }
            return ids;
        }

        /// <summary>
        /// Streams one table and keeps each row whose GUID column appears in globalIdsToMatch,
        /// wrapping it with the reader's header. A row with a non-GUID cell in that column throws
        /// FormatException.
        /// </summary>
        private static ICollection<ParsedImportLine> GetSubsetOfImportData(ZipFile zipFile, string tableName, HashSet<Guid> globalIdsToMatch, string globalIdFieldName)
        {
            IList<ParsedImportLine> lines = new List<ParsedImportLine>();
            using (Stream stream = ZipUtils.ExtractFile(zipFile, tableName + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    var globalId = new Guid(reader[globalIdFieldName]);
                    if (!globalIdsToMatch.Contains(globalId))                   
                        continue;
          
                    lines.Add(new ParsedImportLine(reader.Header, reader.CurrentLine));
                }
            }

            return lines;
        }

        /// <summary>
        /// Keeps only the group rows whose GlobalId is a mapping key. It also counts new and
        /// matched groups for the two universal categories, and groups of any other category are
        /// not counted either way.
        /// </summary>
        private ICollection<ParsedImportLine> GetSubsetOfVariableGroupImportData(ZipFile zipFile,HashSet<Guid> globalIdsToMatch)
        {
            IList<ParsedImportLine> lines = new List<ParsedImportLine>();
            using (Stream stream = ZipUtils.ExtractFile(zipFile, VariableGroup + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    // int.Parse throws on an empty CategoryId, even for rows that are then
                    // skipped.
                    var category = (VariableGroupCategory)int.Parse(reader["CategoryId"]);
                    var globalId = new Guid(reader["GlobalId"]);
                    if (!globalIdsToMatch.Contains(globalId))
                    {
                        if(category == VariableGroupCategory.UniversalProject)
                            ++_results.NewUniversalProjectVariableGroupCount;
                        else if(category == VariableGroupCategory.UniversalSubject)
                            ++_results.NewUniversalSubjectVariableGroupCount;
                        continue;
                    }

                    if (category == VariableGroupCategory.UniversalProject)
                        ++_results.MatchedUniversalProjectVariableGroupCount;
                    else if (category == VariableGroupCategory.UniversalSubject)
                        ++_results.MatchedUniversalSubjectVariableGroupCount;      
                    lines.Add(new ParsedImportLine(reader.Header, reader.CurrentLine));
                }
            }

            return lines;
        }

        /// <summary>
        /// Collects the GlobalId of every variable line, including those whose variable will not
        /// match. These ids filter the missing value, pick list and expression tables.
        /// </summary>
        private static HashSet<Guid> GetVariableGlobalIdHash(ICollection<ParsedImportLine> variableImportData)
        {
            var hash = new HashSet<Guid>();
            foreach (ParsedImportLine line in variableImportData)
            {
                var globalId = new Guid(line["GlobalId"]);
                hash.Add(globalId);
            }

            return hash;
        }

        /// <summary>
        /// The mapping key is rebuilt from the line's GlobalId through CreateKey. The lines come
        /// from rows whose GlobalId was taken from the mapping keys, and a key that is not found
        /// throws KeyNotFoundException.
        /// </summary>
        private Identity GetVariableGroupIdentity(ParsedImportLine variableGroupLine)
        {
            Guid variableGroupId = new Guid(variableGroupLine["GlobalId"]);
            VariableGroupGlobalIds variableGroupGlobalIds = _variableGroupMapping[VariableGroupGlobalIds.CreateKey(variableGroupId)];
            return variableGroupGlobalIds.VariableGroupIdentity.Value;
        }

        /// <summary>
        /// Returns null rather than "" for a database null, so that the comparer's emptiness checks
        /// treat both the same.
        /// </summary>
        private static string GetVariableValueFromTableRow(VariableType type, VariableValueRow row)
        {
            if (type == VariableType.Memo)
            {
                if (row.IsMemoNull())
                    return null;
                return row.Memo;
            }
            if (row.IsVariableValueNull())
                return null;
            return row.VariableValue;
        }

        /// <summary>
        /// Examples: "1", "TRUE" and "true" give true, while "0", "yes", "" and null give false.
        /// </summary>
        private static bool ParseBoolean(string value)
        {
            return value == "1" || string.Equals("true", value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Examples: "" and null are equal, "abc" and "ABC" are equal, and " " and "" are not
        /// equal, because whitespace is not trimmed.
        /// </summary>
        private static bool StringEquals(string string1, string string2)
        {
            if (string1 == "")
                string1 = null;
            if (string2 == "")
                string2 = null;
            return string.Equals(string1, string2, StringComparison.OrdinalIgnoreCase);
        }

        private void ValidateMedications(ZipFile zipFile)
        {
            // Loads all target medications for the customer. The null is passed through unchanged
            // to the service.
            var existingMedications = ServiceLocator<IMedicationServices>.Instance.GetAllForCustomer(_customerId, null);

            using (Stream stream = ZipUtils.ExtractFile(zipFile, Medication + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateMedications(reader, existingMedications);
            }
        }

        private void ValidatePortals(ZipFile zipFile)
        {
            IPortalServices portalServices = ServiceLocator<IPortalServices>.Instance;
            using (Stream stream = ZipUtils.ExtractFile(zipFile, Portal + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidatePortals(reader, portalServices.GetByCode);
            }
        }

        private void ValidateSites(ZipFile zipFile)
        {
            ISiteServices siteServices = ServiceLocator<ISiteServices>.Instance;
            using (Stream stream = ZipUtils.ExtractFile(zipFile, Site + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateSites(reader, siteServices.GetByCode);
            }
        }

        /// <summary>
        /// Runs after ValidateSubjects and ValidateMedications, since the line check needs both the
        /// subject map and the medication id map.
        /// </summary>
        private void ValidateSubjectMedications(ZipFile zipFile)
        {
            ISubjectServices subjectServices = ServiceLocator<ISubjectServices>.Instance;
            using (Stream stream = ZipUtils.ExtractFile(zipFile, SubjectMedication + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateSubjectMedication(reader, subjectServices.GetSubjectMedications);
            }
        }

        private void ValidateSubjectValues(ZipFile zipFile)
        {
            // With no matched subject, there are no values to compare.
            if (_subjectGlobalIdToSubjectId.Count == 0)
                return;

            var doesAuditRecordExist = new Func<int, int, bool>(SubjectDataEntryManager.DoesUniversalSubjectVariableAuditRecordExist);

            // The value table is read once and filtered to the matched subjects. Each subject then
            // picks its own lines from this shared collection.
            var sourceSubjectGlobalIds = _subjectGlobalIdToSubjectId.Keys.ToHashSet(v => v);
            ICollection<ParsedImportLine> sourceVariableLines = GetSubsetOfImportData(zipFile, SubjectVariableValue, sourceSubjectGlobalIds, "SubjectGlobalId");
            var subjectVariablesInProjectOnTarget = GetSubjectVariableIdsInProjectAlreadyOnTarget(zipFile);             

            foreach (var kvp in _subjectGlobalIdToSubjectId)
            {
                Guid subjectGlobalId = kvp.Key;
                int subjectId = kvp.Value;

                // Perform the server query here instead of inside ValidateSubjectVariableValues method to take advantage of
                // a reader.  This will prevent error 'There is already an open reader assoicated with this connection. Either
                // this reader must be closed first or the connection's MultipleActiveResult Sets (MARS) feature must be enabled
                // in the connection string.
                VariableValueDataTable subjectVariableValues = SubjectDataEntryManager.SelectSubjectVariableValues(subjectId);
                ValidateSubjectVariableValues(subjectGlobalId, subjectVariableValues, sourceVariableLines, subjectVariablesInProjectOnTarget, doesAuditRecordExist);
            }
        }

        private void ValidateSubjects(ZipFile zipFile)
        {
            ISubjectServices subjectServices = ServiceLocator<ISubjectServices>.Instance;
            IUserServices userService = ServiceLocator<IUserServices>.Instance;
            using (Stream stream = ZipUtils.ExtractFile(zipFile, Subject + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                // The adapter supplies true for the extra service parameter that the four-argument
                // delegate does not expose.
                ValidateSubjects(
                    reader,
                    subjectServices.GetSubjectIdFromReferenceId,
                    (updatingUserId, subjectId, includeUserInfo, roles) => subjectServices.GetSubject(updatingUserId, subjectId, includeUserInfo, true, roles),
                    userService.Get);
            }
        }

        private void ValidateUsers(ZipFile zipFile)
        {
            IUserServices userService = ServiceLocator<IUserServices>.Instance;
            using (Stream stream = ZipUtils.ExtractFile(zipFile, Users + ".csv"))
            {
                var reader = new CsvReader(stream, true);
                ValidateUsers(reader, userService.Get);
            }
        }

        private void ValidateVariableGroups(ZipFile zipFile)
        {
            // The global ids of the top-level groups drive every filter below. Variable lines are
            // filtered by group id, then missing values, pick lists and expressions are filtered
            // by the resulting variable ids.
            var topLevelVariableGroupSourceGlobalIds = _variableGroupMapping.Keys.Select(v => v.VariableGroupGlobalId).ToHashSet(v => v);
            ICollection<ParsedImportLine> variableGroupData = GetSubsetOfVariableGroupImportData(zipFile, topLevelVariableGroupSourceGlobalIds);
            ICollection<ParsedImportLine> variableData = GetSubsetOfImportData(zipFile, Variable, topLevelVariableGroupSourceGlobalIds, "VariableGroupGlobalId");
            var variableSourceGlobalIds = GetVariableGlobalIdHash(variableData);
            ICollection<ParsedImportLine> missingValues = GetSubsetOfImportData(zipFile, MissingValue, variableSourceGlobalIds, "VariableGlobalId");
            ICollection<ParsedImportLine> pickLists = GetSubsetOfImportData(zipFile, PickList, variableSourceGlobalIds, "VariableGlobalId");
            ICollection<ParsedImportLine> variableExpressions = GetSubsetOfImportData(zipFile, VariableExpression, variableSourceGlobalIds, "VariableGlobalId");
            ICollection<ParsedImportLine> variableGroupExpressions = GetSubsetOfImportData(zipFile, VariableGroupExpression, topLevelVariableGroupSourceGlobalIds, "VariableGroupGlobalId");

            foreach (ParsedImportLine line in variableGroupData)
            {
                // Find self and all descendant variable groups.
                Identity variableGroupIdentity = GetVariableGroupIdentity(line);
                // Loads the target group together with its child data. The -1 is passed through to
                // the manager unchanged.
                VariableGroup variableGroup = VariableGroupManager.SelectWithChildData(-1, variableGroupIdentity);
                ValidateVariableGroup(variableGroup, line, variableGroupExpressions);
                
                // Instead of validating variable groups with children separately, we will load the entire tree and validate together.
                Guid variableGroupGlobalId = new Guid(line["GlobalId"]);
                string variableGroupName = line["VariableGroupName"];
                var variables = variableGroup.Variables.Cast<Variable>().ToList();

                // This function will limit the input data to matches only.
                List<ParsedImportLine> matches = ValidateVariables(variableGroupGlobalId, variableGroupName, variableGroup.Category, variables, variableData, variableExpressions);
                
                foreach (ParsedImportLine match in matches)
                {
                    string dataExportName = match["DataExportName"];
                    // Lines whose variable was not found on the target stay in matches, so they
                    // are skipped here.
                    Variable variable = variableGroup.GetVariableByDataExportName(dataExportName);
                    if (variable == null)
                    {
                        // Skip if the Variable is not found.
                        continue;
                    }
                    Guid globalId = new Guid(match["GlobalId"]);
                    VariableType variableType = variable.VariableType;
                    // A variable gets either a missing value check or a pick list check, never
                    // both, because categorical types are excluded from the first.
                    if (variableType.CanHaveMissingValues() && !variableType.IsCategorical())
                    {
                        var missingValueList = variable.MissingValues.Cast<VariableMissingValue>().ToList();
                        ValidateMissingValues(globalId, dataExportName, missingValueList, missingValues);
                    }
                    if (variableType.IsCategorical())
                    {
                        var pickListElementList = variable.PickListElements.Cast<VariablePickListElement>().ToList();
                        ValidatePicklists(globalId, dataExportName, pickListElementList, pickLists);
                    }
                }
            }
        }

        /// <summary>
        /// Equality is based on both global ids, so adding the same subject and variable pair to
        /// the HashSet twice keeps one entry.
        /// </summary>
        internal sealed class SubjectVariableValueMatch : IEquatable<SubjectVariableValueMatch>
        {
            public Guid SubjectGlobalId { get; set; }
            public Guid CurrentVariableGlobalId { get; set; }

            public SubjectVariableValueMatch(Guid subjectGlobalId, Guid currentVariableGlobalId)
            {
                SubjectGlobalId = subjectGlobalId;
                CurrentVariableGlobalId = currentVariableGlobalId;
            }

            public bool Equals(SubjectVariableValueMatch other)
            {
                return SubjectGlobalId.Equals(other.SubjectGlobalId) && CurrentVariableGlobalId.Equals(other.CurrentVariableGlobalId);
            }

            public override bool Equals(object obj)
            {
                // Delegates to the typed Equals after a direct cast. The set only ever holds
                // instances of this type.
                return Equals((SubjectVariableValueMatch) obj);
            }

            /// <summary>
            /// Combines the two hashes as first times 37 plus second, with overflow wrapping inside
            /// unchecked. Equal pairs always get equal hashes.
            /// </summary>
            public override int GetHashCode()
            {
                // this does not produce a perfect hash, but it's pretty effective.
                return unchecked(SubjectGlobalId.GetHashCode()*37 + CurrentVariableGlobalId.GetHashCode());
            }
        }

        /// <summary>
        /// A CSV row together with its header index, so that columns can be read by name after the
        /// reader has moved on.
        /// </summary>
        internal sealed class ParsedImportLine
        {
            private readonly IList<string> _dataLine;
            private readonly IDictionary<string, int> _header;
            public string this[string columnName]
            {
                get
                {
                    int columnIndex;
                    // An unknown column name throws an exception naming that column. An index past
                    // the end of the row is wrapped in an exception that names both the column and
                    // the index.
                    if (_header.TryGetValue(columnName, out columnIndex))
                    {
                        try
                        {
                            return _dataLine[columnIndex];
                        }
                        catch (Exception ex)
                        {
                            string message = string.Format("Cannot read value for column ({0}) at index ({1})", columnName, columnIndex);
                            throw new Exception(message, ex);
                        }
                    }
                    throw new Exception("The file being processed does not have column: "+columnName);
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
