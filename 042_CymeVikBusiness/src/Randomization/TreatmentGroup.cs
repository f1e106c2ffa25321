/*
 * Holds one randomization treatment group with its own change tracking, without any persistence
 * base class. The constructor fills the fields directly, so a fresh object reports IsModified
 * false. Each setter normalizes strings and sets IsModified only on a real change. IsInsert
 * combines that flag with EntityIdManager's check of the id.
 */
using System;
using CymeVik.Common.Core.Entities;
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

        /// <summary>
        /// Used to determine if the object has been modified and needs to be saved
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// Strings are stored exactly as passed, without trimming, and "" is kept. Only later
        /// assignments through the setters normalize them, so " A " given here stays as it is until
        /// set again.
        /// </summary>
        public TreatmentGroup(int treatmentGroupId, string treatmentCode, string displayName, string treatmentName, int treatmentWeight, DateTime lastUpdateDate)
        {
            _treatmentGroupId = treatmentGroupId;
            _treatmentCode = treatmentCode;
            _displayName = displayName;
            _treatmentName = treatmentName;
            _treatmentWeight = treatmentWeight;
            _lastUpdateDate = lastUpdateDate;
        }

        #region Logical Properties

        /// <summary>
        /// Used to determine if the object should be inserted into the database on save.
        /// The object is considered to be new if the keys are set to temporary keys.
        /// </summary>
        public bool IsInsert
        {
            // An unmodified group is never an insert. A group built with an id that
            // EntityIdManager does not treat as persisted reports false until some property
            // changes, then true.
            get { return IsModified && !EntityIdManager.IsIdForPersistedEntity(_treatmentGroupId); }
        }

        #endregion

        #region Properties with Tracked Changes

        public int TreatmentGroupId
        {
            get
            {
                return _treatmentGroupId;
            }
            
            set
            {
                // Changing the id marks the group modified, and IsInsert then follows whether the
                // new id counts as persisted.
                if (_treatmentGroupId != value)
                {
                    IsModified = true;
                    _treatmentGroupId = value;
                }
            }
        }

        public string TreatmentCode
        {
            get
            {
                return _treatmentCode;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                // The comparison sees the normalized value, so assigning null or "" to a null
                // field, or " X " to a stored "X", changes nothing.
                if (_treatmentCode != value)
                {
                    IsModified = true;
                    _treatmentCode = value;
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                if (_displayName != value)
                {
                    IsModified = true;
                    _displayName = value;
                }
            }
        }

        public string TreatmentName
        {
            get
            {
                return _treatmentName;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                if (_treatmentName != value)
                {
                    IsModified = true;
                    _treatmentName = value;
                }
            }
        }

        public int TreatmentWeight
        {
            get
            {
                return _treatmentWeight;
            }

            set
            {
                // Any int is accepted here, zero and negative values included; no range check
                // applies.
                if (_treatmentWeight != value)
                {
                    IsModified = true;
                    _treatmentWeight = value;
                }
            }
        }

        public DateTime LastUpdateDate
        {
            get
            {
                return _lastUpdateDate;
            }
            
            set
            {
                // The timestamp is tracked like the other fields, so assigning a new date alone
                // makes IsModified true.
                if (_lastUpdateDate != value)
                {
                    IsModified = true;
                    _lastUpdateDate = value;
                }
            }
        }

        #endregion
    }
}
