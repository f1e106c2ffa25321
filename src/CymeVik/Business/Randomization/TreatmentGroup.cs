/*
 * Holds one treatment group with its code, names, weight and last update time. It tracks edits
 * itself through a public IsModified flag rather than through a persistence base class. The
 * constructor writes the fields directly, so a freshly built instance starts unmodified. Each
 * setter raises IsModified only when the new value differs. IsInsert requires both a change and an
 * id that EntityIdManager does not treat as persisted.
 */
using System;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Randomization
{
    public class TreatmentGroup
    {
        private int _treatmentGroupId;
        private string _treatmentCode;
        private string _displayName;
        private string _treatmentName;
        private int _treatmentWeight;
        private DateTime _lastUpdateDate;

        public bool IsModified { get; set; }

        /// <summary>
        /// Example: a group built with an unpersisted id and never edited reports false, because
        /// IsModified is still false; after one real change through a setter it reports true.
        /// </summary>
        public bool IsInsert => IsModified && !EntityIdManager.IsIdForPersistedEntity(_treatmentGroupId);

        public TreatmentGroup(
            int treatmentGroupId,
            string treatmentCode,
            string displayName,
            string treatmentName,
            int treatmentWeight,
            DateTime lastUpdateDate)
        {
            // Direct field writes bypass the setters, so no trimming is applied here and
            // IsModified keeps its default of false.
            _treatmentGroupId = treatmentGroupId;
            _treatmentCode = treatmentCode;
            _displayName = displayName;
            _treatmentName = treatmentName;
            _treatmentWeight = treatmentWeight;
            _lastUpdateDate = lastUpdateDate;
        }

        public int TreatmentGroupId
        {
            get { return _treatmentGroupId; }
            set
            {
                if (_treatmentGroupId != value)
                {
                    // Setters only ever raise IsModified; nothing in this class sets it back to
                    // false.
                    IsModified = true;
                    _treatmentGroupId = value;
                }
            }
        }

        public string TreatmentCode
        {
            get { return _treatmentCode; }
            set
            {
                // null and "" both become null and other text is trimmed, so "  A " becomes "A"
                // while "   " becomes "" rather than null. The comparison uses the normalized
                // value, so assigning " A" over "A" leaves IsModified untouched.
                value = string.IsNullOrEmpty(value) ? null : value.Trim();
                if (_treatmentCode != value)
                {
                    IsModified = true;
                    _treatmentCode = value;
                }
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                value = string.IsNullOrEmpty(value) ? null : value.Trim();
                if (_displayName != value)
                {
                    IsModified = true;
                    _displayName = value;
                }
            }
        }

        public string TreatmentName
        {
            get { return _treatmentName; }
            set
            {
                value = string.IsNullOrEmpty(value) ? null : value.Trim();
                if (_treatmentName != value)
                {
                    IsModified = true;
                    _treatmentName = value;
                }
            }
        }

        public int TreatmentWeight
        {
            get { return _treatmentWeight; }
            set
            {
                if (_treatmentWeight != value)
                {
                    IsModified = true;
                    _treatmentWeight = value;
                }
            }
        }

        public DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set
            {
                if (_lastUpdateDate != value)
                {
                    IsModified = true;
                    _lastUpdateDate = value;
                }
            }
        }
    }
}
