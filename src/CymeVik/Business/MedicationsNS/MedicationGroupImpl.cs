/*
 * Holds a medication group's id, name, description, data export name and unit of measure, all
 * fixed at construction, and exposes them through IMedicationGroup. The generic members EntityId,
 * Name and Code forward to the group-specific properties, so the two sets of values always agree.
 */
using System;
using CymeVik.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.MedicationsNS
{
    /// <summary>
    /// Read-only, lightweight representation of a Medication Group
    /// </summary>
    public class MedicationGroupImpl : IMedicationGroup
    {
        /// <summary>
        /// All fields are readonly and set only in the constructor, so each getter returns whatever
        /// was passed there, null included.
        /// </summary>
        private readonly string _dataExportName;
        private readonly string _description;
        private readonly int _medicationGroupId;
        private readonly string _medicationGroupName;
        private readonly string _unitOfMeasure;
        public string DataExportName
        {
            get { return _dataExportName; }
        }

        public string Description
        {
            get { return _description; }
        }

        public int MedicationGroupId
        {
            get { return _medicationGroupId; }
        }

        public string MedicationGroupName
        {
            get { return _medicationGroupName; }
        }

        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
        }

        /// <summary>
        /// The values are stored as given, and no argument is checked for null.
        /// </summary>
        public MedicationGroupImpl(int medicationGroupId, string medicationGroupName, string description, string dataExportName, string unitOfMeasure)
        {
            _dataExportName = dataExportName;
            _description = description;
            _medicationGroupId = medicationGroupId;
            _medicationGroupName = medicationGroupName;
            _unitOfMeasure = unitOfMeasure;
        }

        /// <summary>
        /// EntityId forwards to MedicationGroupId, so the two never differ; a group built with id 7
        /// reports 7 from both.
        /// </summary>
        public int EntityId
        {
            get
            {
                return MedicationGroupId;
            }
        }

        /// <summary>
        /// Name mirrors MedicationGroupName, not Description.
        /// </summary>
        public string Name
        {
            get
            {
                return MedicationGroupName;
            }
        }


        /// <summary>
        /// Always reports no data, and any set throws.
        /// </summary>
        public bool HasData
        {
            get
            {
                return false;
            }
            set
            {
                throw new NotSupportedException("This property cannot be changed through the setter");
            }
        }

        /// <summary>
        /// Code returns the data export name, not the id or group name, so it is null whenever
        /// dataExportName was passed as null.
        /// </summary>
        public string Code
        {
            get
            {
                return DataExportName;
            }
        }


    }
}
