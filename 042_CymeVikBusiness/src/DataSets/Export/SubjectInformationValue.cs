using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;

namespace CymeVik.Business.DataSets.Export
{
    /// <summary>
    /// Subject Information item used to calculating the reference baseline date.
    /// </summary>
    public sealed class SubjectInformationValue
    {
        /// <summary>
        /// All fields except the cached reference baseline date are set once in the constructor and
        /// never change.
        /// </summary>
        private readonly int _subjectId;
        private readonly string _referenceId;
        private readonly string _projectSpecificId;
        private readonly int _siteId;
        private readonly DateTime? _screeningDate;
        private readonly DateTime? _enrollmentDate;
        private readonly int _enrollmentStatusId;
        private readonly string _lastName;
        private readonly string _firstName;
        private readonly string _middleInitial;
        private readonly string _subjectTreatmentCode;
        private readonly string _treatmentCode;
        private readonly string _treatmentDisplayName;
        private readonly string _treatmentName;
        private readonly DateTime? _baselineDate;
        private readonly DateTime? _firstScreeningEncounterDate;
        /// <summary>
        /// These long values are offsets in seconds relative to the baseline, not dates.
        /// </summary>
        private readonly long? _firstScreeningSecondsFromBaseline;
        private readonly DateTime? _deathDate;
        private readonly DateTime? _discontinuationDate;
        private readonly long? _screeningStatusSetSecondsFromBaseline;
        private readonly int? _screeningStatusId;
        /// <summary>
        /// This field is a lazily computed cache for GetReferenceBaselineDate. It stays null until
        /// that property is first read.
        /// </summary>
        private DateTime? _referenceBaselineDate;        

        /// <summary>
        /// Initializes a new instance of the <see cref="SubjectInformationValue"/> class.
        /// </summary>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="projectSpecificId">The project specific id.</param>
        /// <param name="siteId">The site id.</param>
        /// <param name="screeningDate">The screening date.</param>
        /// <param name="enrollmentDate">The enrollment date.</param>
        /// <param name="enrollmentStatusId">The enrollment status id.</param>
        /// <param name="lastName">The last name.</param>
        /// <param name="firstName">The first name.</param>
        /// <param name="middleInitial">The middle initial.</param>
        /// <param name="subjectTreatmentCode">The subject treatment code.</param>
        /// <param name="treatmentCode">The treatment code.</param>
        /// <param name="treatmentDisplayName">Display name of the treatment.</param>
        /// <param name="treatmentName">The treatment name.</param>
        /// <param name="baselineDate">The baseline date.</param>
        /// <param name="firstScreeningEncounterDate">The first screening encounter date.</param>
        /// <param name="firstScreeningSecondsFromBaseline">The first screening seconds from baseline.</param>
        /// <param name="deathDate">The death date.</param>
        /// <param name="discontinuationDate">The discontinuation date.</param>
        /// <param name="screeningStatusSetSecondsFromBaseline">The screening status set seconds from baseline.</param>
        /// <param name="screeningStatusId">The screening status id.</param>
        public SubjectInformationValue(
            int subjectId,
            string referenceId,
            string projectSpecificId,
            int siteId,
            DateTime? screeningDate,
            DateTime? enrollmentDate,
            int enrollmentStatusId,
            string lastName,
            string firstName,
            string middleInitial,
            string subjectTreatmentCode,
            string treatmentCode,
            string treatmentDisplayName,
            string treatmentName,
            DateTime? baselineDate,
            DateTime? firstScreeningEncounterDate,
            long? firstScreeningSecondsFromBaseline,
            DateTime? deathDate,
            DateTime? discontinuationDate,
            long? screeningStatusSetSecondsFromBaseline,
            int? screeningStatusId
        )
        {
            _subjectId = subjectId;
            _referenceId = referenceId;
            _projectSpecificId = projectSpecificId;
            _siteId = siteId;
            _screeningDate = screeningDate;
            _enrollmentDate = enrollmentDate;
            _enrollmentStatusId = enrollmentStatusId;
            _lastName = lastName;
            _firstName = firstName;
            _middleInitial = middleInitial;
            _subjectTreatmentCode = subjectTreatmentCode;
            _treatmentCode = treatmentCode;
            _treatmentDisplayName = treatmentDisplayName;
            _treatmentName = treatmentName;
            _baselineDate = baselineDate;
            _firstScreeningEncounterDate = firstScreeningEncounterDate;
            _firstScreeningSecondsFromBaseline = firstScreeningSecondsFromBaseline;
            _deathDate = deathDate;
            _discontinuationDate = discontinuationDate;
            _screeningStatusSetSecondsFromBaseline = screeningStatusSetSecondsFromBaseline;
            _screeningStatusId = screeningStatusId;
        }

        /// <summary>
        /// Gets the subject id.
        /// </summary>
        public int SubjectId
        {
            get { return _subjectId; }
        }

        /// <summary>
        /// Gets the reference id.
        /// </summary>
        public string ReferenceId
        {
            get { return _referenceId; }
        }

        /// <summary>
        /// Gets the project specific id.
        /// </summary>
        public string ProjectSpecificId
        {
            get { return _projectSpecificId; }
        }

        /// <summary>
        /// Gets the site id.
        /// </summary>
        public int SiteId
        {
            get { return _siteId; }
        }

        /// <summary>
        /// Gets the screening date.
        /// </summary>
        public DateTime? ScreeningDate
        {
            get { return _screeningDate; }
        }

        /// <summary>
        /// Gets the enrollment date.
        /// </summary>        
        public DateTime? EnrollmentDate
        {
            get { return _enrollmentDate; }
        }

        /// <summary>
        /// Gets the enrollment status id.
        /// </summary>
        public int EnrollmentStatusId
        {
            get { return _enrollmentStatusId; }
        }

        /// <summary>
        /// Gets the last name.
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
        }

        /// <summary>
        /// Gets the first name.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
        }

        /// <summary>
        /// Gets the middle initial.
        /// </summary>
        public string MiddleInitial
        {
            get { return _middleInitial; }
        }

        /// <summary>
        /// Gets the subject treatment code.
        /// </summary>
        public string SubjectTreatmentCode
        {
            get { return _subjectTreatmentCode; }
        }

        /// <summary>
        /// Gets the treatment code.
        /// </summary>
        public string TreatmentCode
        {
            get { return _treatmentCode; }
        }

        /// <summary>
        /// Gets the display name of the treatment.
        /// </summary>
        public string TreatmentDisplayName
        {
            get { return _treatmentDisplayName; }
        }

        /// <summary>
        /// Gets the name of the treatment.
        /// </summary>
        public string TreatmentName
        {
            get { return _treatmentName; }
        }

        /// <summary>
        /// Gets the baseline date.
        /// </summary>
        public DateTime? BaselineDate
        {
            get { return _baselineDate; }
        }

        /// <summary>
        /// Gets the first screening encounter date.
        /// </summary>
        public DateTime? FirstScreeningEncounterDate
        {
            get { return _firstScreeningEncounterDate; }
        }

        /// <summary>
        /// Gets the first screening seconds from baseline.
        /// </summary>
        public long? FirstScreeningSecondsFromBaseline
        {
            get { return _firstScreeningSecondsFromBaseline; }
        }

        /// <summary>
        /// Gets the death date.
        /// </summary>
        public DateTime? DeathDate
        {
            get { return _deathDate; }
        }

        /// <summary>
        /// Gets the discontinuation date.
        /// </summary>
        public DateTime? DiscontinuationDate
        {
            get { return _discontinuationDate; }
        }

        /// <summary>
        /// Gets the screening status set seconds from baseline.
        /// </summary>
        public long? ScreeningStatusSetSecondsFromBaseline
        {
            get { return _screeningStatusSetSecondsFromBaseline; }
        }

        /// <summary>
        /// Gets the screening status id.
        /// </summary>
        public int? ScreeningStatusId
        {
            get { return _screeningStatusId; }
        }

        /// <summary>
        /// Gets the get reference baseline date for the subject.
        /// </summary>
        /// <value>The get reference baseline date.</value>
        public DateTime GetReferenceBaselineDate
        {
            get
            {
                if (!_referenceBaselineDate.HasValue)
                {
                    // The stored int is cast directly to the enum. A value with no matching member
                    // still converts without error and is passed on as is.
                    EnrollmentStatus status = (EnrollmentStatus) _enrollmentStatusId;

                    // The status, baseline date, first screening encounter date and first
                    // screening offset are the only inputs. The other dates held here do not
                    // affect the reference baseline date.
                    _referenceBaselineDate = SubjectIntervalStatusCalculator.CalculateReferenceBaselineDate(
                        status,
                        _baselineDate,
                        _firstScreeningEncounterDate,
                        _firstScreeningSecondsFromBaseline
                    );
                }

                // Once computed, the value is reused on later reads. Because every input is
                // readonly, the cached value cannot go stale.
                return _referenceBaselineDate.Value;
            }
        }
    }
}
