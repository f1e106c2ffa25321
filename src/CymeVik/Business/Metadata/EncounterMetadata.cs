/*
 * Describes an encounter record as PropertyMetadata descriptors held in public readonly fields,
 * each giving a property name, a true/false flag, an optional size and a CLR type. The class adds
 * no members beyond these fields and inherits everything else from MetadataBase<object>. Any
 * caller that reads the fields gets the descriptors. The fields are instance fields with
 * initializers, so every new EncounterMetadata builds its own set of descriptor objects rather
 * than sharing one.
 */
using CymeVik.Common.Core.Entities;
using System;

namespace CymeVik.Business.Metadata
{
    public class EncounterMetadata : MetadataBase<object>
    {
        /// <summary>
        /// EncounterId passes false for the flag. So do CreatedOnEncounterId, EncounterDateDouble,
        /// SecondsFromBaseline, OpenEffectiveDate, CloseEffectiveDate, LastAllowableSubjectEditTime
        /// and LastUpdateDate. Every other descriptor in this class passes true.
        /// </summary>
        public readonly PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof(int));
        public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int));
        public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
        public readonly PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int));
        public readonly PropertyMetadata CreatedOnEncounterId = new PropertyMetadata("CreatedOnEncounterId", false, null, typeof(int));
        public readonly PropertyMetadata SequenceNumber = new PropertyMetadata("SequenceNumber", true, null, typeof(int));
        public readonly PropertyMetadata DataCompletionStatusId = new PropertyMetadata("DataCompletionStatusId", true, null, typeof(int));
        public readonly PropertyMetadata EnrollmentStatusId = new PropertyMetadata("EnrollmentStatusId", true, null, typeof(int));
        /// <summary>
        /// No property here is typed string, so the size argument is null on every descriptor in
        /// this class.
        /// </summary>
        public readonly PropertyMetadata EncounterDate = new PropertyMetadata("EncounterDate", true, null, typeof(DateTime));
        public readonly PropertyMetadata EncounterDateDouble = new PropertyMetadata("EncounterDateDouble", false, null, typeof(DateTime));
        /// <summary>
        /// SecondsFromBaseline is typed long rather than int, as are the seconds fields in the
        /// interval metadata classes.
        /// </summary>
        public readonly PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", false, null, typeof(long));
        public readonly PropertyMetadata RewardPoints = new PropertyMetadata("RewardPoints", true, null, typeof(int));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
        public readonly PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(bool));
        public readonly PropertyMetadata Locked = new PropertyMetadata("Locked", true, null, typeof(bool));
        public readonly PropertyMetadata CreateDate = new PropertyMetadata("CreateDate", true, null, typeof(DateTime));
        public readonly PropertyMetadata OpenEffectiveDate = new PropertyMetadata("OpenEffectiveDate", false, null, typeof(DateTime));
        public readonly PropertyMetadata CloseEffectiveDate = new PropertyMetadata("CloseEffectiveDate", false, null, typeof(DateTime));
        public readonly PropertyMetadata LastAllowableSubjectEditTime = new PropertyMetadata("LastAllowableSubjectEditTime", false, null, typeof(DateTime));
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
        public readonly PropertyMetadata Date = new PropertyMetadata("Date", true, null, typeof(DateTime));
    }
}
